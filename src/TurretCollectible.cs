/*
 * A pickup that draws one of three turret kinds at random when it starts. When clicked, it adds
 * one to the matching TurretManager count and label, plays its Pick animation and removes itself
 * half a second later.
 */
using UnityEngine;

public class TurretCollectible : MonoBehaviour
{

    public enum TCollectibleType
    {
        Normal,
        Electric,
        Canon

    }
    public TCollectibleType collectibleType;
    public int type;
    public Animator anim;

    #region Unity Functions
    // Start is called before the first frame update
    void Start()
    {
        // The int overload excludes 3, so each of the three kinds has an equal chance.
        switch (Random.Range(0, 3))
        {
            case 0:
                collectibleType = TCollectibleType.Normal;
                break;

            case 1:
                collectibleType = TCollectibleType.Electric;
                break;

            case 2:
                collectibleType = TCollectibleType.Canon;
                break;

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion

    #region System Initiated Functions
    public void OnMouseDown()
    {
        // The collider is disabled first, so a second click during the half-second delay can't add
        // another turret.
        GetComponent<Collider2D>().enabled = false;
        anim.SetTrigger("Pick");

        switch (collectibleType)
        {
            case TCollectibleType.Normal:
                TurretManager._instance.normalTurretAmt++;
                TurretManager._instance.normalTurretAmtTxt.text = (TurretManager._instance.normalTurretAmt).ToString();
                break;
            case TCollectibleType.Electric:
                TurretManager._instance.electricTurretAmt++;
                TurretManager._instance.electricTurretAmtTxt.text = (TurretManager._instance.electricTurretAmt).ToString();
                break;

            case TCollectibleType.Canon:
                TurretManager._instance.canonTurretAmt++;
                TurretManager._instance.canonTurretAmtTxt.text = (TurretManager._instance.canonTurretAmt).ToString();
                break;
        }

        Destroy(this.gameObject, 0.5f);

    }
    #endregion
}
