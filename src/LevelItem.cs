/*
 * One button in the level grid: OnSetLevelData fills in its number, saved scores, stars and lock
 * state, and a click reports it to LevelManager as the chosen level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
    public Text levelNumber;
    public Image[] stars;
    public Sprite[] starsFillEmptySpirtes;
    public GameObject lockImage;

    public int id;
    public int scores;
    public int totalStars;
    public bool _isUnlocked;
    /// <summary>
    /// Setting this also toggles the lock overlay and the interactable state of this GameObject's
    /// Button.
    /// </summary>
    public bool isUnlocked
    {
        get
        {
            return _isUnlocked;
        }
        set
        {
            _isUnlocked = value;
            if (_isUnlocked)
            {
                lockImage.SetActive(false);
                GetComponent<Button>().interactable = true;
            }
            else
            {
                lockImage.SetActive(true);
                GetComponent<Button>().interactable = false;
            }

        }
    }


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickLevel()
    {
        LevelManager.Instance.LevelSelection(this);
    }

    public void OnSetLevelData(int id, int scores, int totalStars, bool isUnlocked)
    {
        this.id = id;
        // Ids are zero-based, so id 0 shows "1".
        levelNumber.text = (id + 1).ToString();

        this.scores = scores;
        this.totalStars = totalStars;

        // Index 1 of starsFillEmptySpirtes is the filled sprite, and the first totalStars images
        // get it: 2 fills stars[0] and stars[1], while 0 or more than 3 changes none.
        if (this.totalStars == 1)
        {
            stars[0].sprite = starsFillEmptySpirtes[1];
        }
        else if (this.totalStars == 2)
        {
            stars[0].sprite = starsFillEmptySpirtes[1];
            stars[1].sprite = starsFillEmptySpirtes[1];
        }
        else if (this.totalStars == 3)
        {
            stars[0].sprite = starsFillEmptySpirtes[1];
            stars[1].sprite = starsFillEmptySpirtes[1];
            stars[2].sprite = starsFillEmptySpirtes[1];
        }

        this.isUnlocked = isUnlocked;
    }
}
