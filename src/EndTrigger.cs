/*
 * A boundary trigger that destroys any collider entering it. Outside TimeTrial, an Enemy,
 * BigZombie or Dog also costs a life, resets the combo, and vibrates the device if vibration is
 * on.
 */
using UnityEngine;

public class EndTrigger : MonoBehaviour
{
    public GameObject[] livesHearts;
    public int heartsCount;

    public static EndTrigger _instance = null;

    public static EndTrigger Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Enemy" || collision.tag == "BigZombie" || collision.tag == "Dog")
        {
            if(LevelManager.gameMode != LevelManager.GameModes.TimeTrial)
            {
                if (GameManager._instance.vibSetting)
                {
                    Handheld.Vibrate();
                }

                GameManager._instance.comboMultiplier = 0;
                if (GameManager._instance.lives > 0)
                {
                    GameManager._instance.lives -= 1;
                    // Hearts are hidden from index 0 upward. With 3 lives and heartsCount 0, lives
                    // becomes 2, livesHearts[0] is hidden and heartsCount becomes 1. At 0 lives
                    // nothing more changes.
                    livesHearts[heartsCount].SetActive(false);
                    heartsCount++;
                }
            }
        }
        Destroy(collision.gameObject);
    }
}
