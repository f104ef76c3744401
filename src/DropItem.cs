/*
 * A pickup whose effect is applied in Start as soon as it is spawned. A time clock extends
 * GameManager.timeTrialTime, a brain adds to the saved PLAYER_BRAINS total and checks achievement
 * 9, and a life restores one heart, up to three lives. After 0.5s it triggers "ClearItem" and is
 * destroyed 3s later.
 */
using UnityEngine;

public class DropItem : MonoBehaviour
{
    public enum DropItemType { TimeClock, Brain, Life }
    public DropItemType itemType;

    public float timeGiven;
    public int brainsGiven;

    public Animator dropItemAnim;

    // Start is called before the first frame update
    void Start()
    {
        dropItemAnim = GetComponent<Animator>();

        if (itemType == DropItemType.TimeClock)
        {
            GameManager._instance.timeTrialTime += timeGiven;
        }
        else if (itemType == DropItemType.Brain)
        {
            var currentBrains = PlayerPrefs.GetInt("PLAYER_BRAINS", Configurations.Instance.brainsGivenAtStart);
            currentBrains = currentBrains + brainsGiven;
            PlayerPrefs.SetInt("PLAYER_BRAINS", currentBrains);

            if(currentBrains >= Configurations.Instance.achievements[9].requiredAmount)
            {
                AchievementManager._instance.AchievementUnlocked(9);
            }
        }
        else if (itemType == DropItemType.Life)
        {
            if (GameManager._instance.lives < 3)
            {
                // Undoes EndTrigger's last heart loss. With lives 2 and heartsCount 1, heartsCount
                // becomes 0 and livesHearts[0] is shown again.
                GameManager._instance.lives++;
                EndTrigger._instance.heartsCount--;
                EndTrigger._instance.livesHearts[EndTrigger._instance.heartsCount].SetActive(true);
            }
        }

        Invoke("ClearDropItem", 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ClearDropItem()
    {
        dropItemAnim.SetTrigger("ClearItem");
        Destroy(gameObject, 3f);
    }
}
