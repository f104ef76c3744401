/*
 * Sells consumable brain packs through Unity IAP. Start shows the saved brain count, starts
 * purchasing only while the static controller is unset, and fills each child InAppItem from
 * iapItems by matching index; OnInitialized then swaps in the store's localized prices. BuyCoins
 * starts a purchase by index, and ProcessPurchase credits the matching item's coins to
 * PLAYER_BRAINS through AddCoins, which can also unlock achievement 9 and show its panel for three
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System;

public class IAPManager : MonoBehaviour, IStoreListener {
    public IAPItem[] iapItems;
    public Sprite freeSp;

    public Text brainAmountTxt;

    public GameObject achievementUnlockPanel;
    public Text achievementTitle;
    public Text achievementDescription;

    /// <summary>
    /// Static, so the controller outlives this object and a later Start skips initialization.
    /// </summary>
    public static IStoreController m_StoreController;          
    private static IExtensionProvider m_StoreExtensionProvider; 


    InAppItem[] coinItems = new InAppItem[6];
    // Use this for initialization
    void Start () {


        brainAmountTxt.text = "x" + (PlayerPrefs.GetInt("PLAYER_BRAINS", Configurations.Instance.brainsGivenAtStart)).ToString();

        if (m_StoreController == null)
        {
            InitializePurchasing();
        }

        // Replaced by the child components found; loops over it index iapItems in step, so
        // iapItems needs at least as many entries as there are children.
        coinItems = GetComponentsInChildren<InAppItem>();

        for (int i = 0; i < coinItems.Length; i++)
        {
            coinItems[i].SetValues(iapItems[i].coins.ToString(), iapItems[i].priceLocal, iapItems[i].icon);
        }
    }

    /// <summary>
    /// Refreshes the brain label each time the shop object is enabled again.
    /// </summary>
    private void OnEnable()
    {
        brainAmountTxt.text = "x" + (PlayerPrefs.GetInt("PLAYER_BRAINS", Configurations.Instance.brainsGivenAtStart)).ToString();
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // Each item is registered as a consumable under its id; Initialize completes
        // asynchronously through OnInitialized or OnInitializeFailed.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        for (int i = 0; i < iapItems.Length; i++)
        {
            builder.AddProduct(iapItems[i].id, ProductType.Consumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    private void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                // WithID returns null for an id not registered during initialization, which the
                // check below catches.
                Product product = m_StoreController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }


    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // Any exception while setting prices is caught and its stack trace printed, leaving prices
        // already set in place.
        try
        {
            if (IsInitialized())
            {
                for (int i = 0; i < coinItems.Length; i++)
                {
                    coinItems[i].SetLocalPrice(m_StoreController.products.WithID(iapItems[i].id).metadata.localizedPriceString);
                }
            }
        }
        catch (Exception e)
        {
            print("Editor Only Bug " + e.StackTrace);
        }
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Stays true only when no item id matched, in which case the product is logged as
        // unrecognized.
        bool validPurchase = true;

        for (int i = 0; i < iapItems.Length; i++)
        {
            if (String.Equals(args.purchasedProduct.definition.id, iapItems[i].id, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                AddCoins(iapItems[i].id);
                validPurchase = false;
                break;
            }
        }


        if (validPurchase)
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned for matched and unmatched products alike; the credit has already
        // been saved by AddCoins.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }

    /// <summary>
    /// iapID indexes iapItems: a button passing 2 buys the third product.
    /// </summary>
    public void BuyCoins(int iapID)
    {
        BuyProductID(iapItems[iapID].id);
    }

    public void AddCoins(string id)
    {
        string name = id;
        // There is no break, so every item with this id is credited.
        foreach (IAPItem item in iapItems)
        {
            if (item.id == name)
            {
                int lastGem = PlayerPrefs.GetInt("PLAYER_BRAINS", Configurations.Instance.brainsGivenAtStart);
                lastGem = lastGem + item.coins;

                // The new total is compared with achievement 9's required amount, so achievements
                // needs at least ten entries; the saved ACHIEVEMENT_9 key keeps it from unlocking
                // twice.
                if(lastGem >= Configurations.Instance.achievements[9].requiredAmount)
                {

                    string name2 = string.Format("ACHIEVEMENT_{0}", 9);
                    if (!PlayerPrefs.HasKey(name2))
                    {
                        PlayerPrefz.SetBool(string.Format("ACHIEVEMENT_{0}", 9), true);
                        achievementTitle.text = Configurations.Instance.achievements[9].title;
                        achievementDescription.text = Configurations.Instance.achievements[9].description;
                        achievementUnlockPanel.SetActive(true);
                        StartCoroutine(DisableAchivementUnlockedPanel());
                    }
                    else
                    {
                        Debug.Log("Achievement Already Unlocked");
                    }


                    
                }

                // Label and saved count are updated whether or not the achievement fires.
                brainAmountTxt.text ="x"+ lastGem.ToString();
                PlayerPrefs.SetInt("PLAYER_BRAINS", lastGem);
            }
        }
    }


    public IEnumerator DisableAchivementUnlockedPanel()
    {
        // WaitForSeconds uses scaled time, so the panel stays up while timeScale is 0.
        yield return new WaitForSeconds(3f);
        achievementUnlockPanel.SetActive(false);
    }

    public void AddCash(string id)
    {
        string name = id;
        foreach (IAPItem item in iapItems)
        {
            if (item.id == name)
            {
            }
        }
    }
}
