/*
 * Handles back navigation between the screens array and a few outside links. Escape steps back via
 * GoBackToPage, unless screen 2 is the current one, where it quits the app. SetGoBackPage records
 * where back should lead. The back chain runs from target 2 to 1 to 0, each step showing one
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public GameObject[] screens;

    /// <summary>
    /// 0 = Menu,
    /// 1 = Select Level,
    /// 2 = Stage Start Screen
    /// </summary>
    public int goBackToPage;
    public int currentActiveScreen;
    // Start is called before the first frame update
    void Start()
    {
        // Screen 2 is the current screen at start, so Escape there quits.
        currentActiveScreen = 2;

    }

    // Update is called once per frame
    void Update()
    {
       // currentActiveScreen is -1 after SetGoBackPage, so Escape navigates back rather than
       // quitting.
       if(Input.GetKeyDown(KeyCode.Escape) && currentActiveScreen!=2)
        {
            GoBackToPage();
        }

        else if (Input.GetKeyDown(KeyCode.Escape) && currentActiveScreen == 2)
        {
            Application.Quit();
        }

    }

    public void RateUs()
    {
        Application.OpenURL("market://details?id=com.example.zombiesmashrush");
    }

    public void SetGoBackPage(int id)
    {
        goBackToPage = id;
        // The -1 matches no screen, so the next Escape goes back instead of quitting.
        currentActiveScreen = -1;
    }

    public void GoBackToPage()
    {
        switch(goBackToPage)
        {
            // Each case hides every screen, then shows one. Target 0 shows screens[2], 1 shows
            // screens[0], and 2 shows screens[1]. The array must hold at least three entries.
            case 0:
                for(int i = 0; i< screens.Length; i++)
                {
                    screens[i].SetActive(false);
                }
                screens[2].SetActive(true);
                currentActiveScreen = 2;

                break;

            case 1:
                for (int i = 0; i < screens.Length; i++)
                {
                    screens[i].SetActive(false);
                }
                screens[0].SetActive(true);
                currentActiveScreen = 0;
                goBackToPage = 0;


                break;

            case 2:
                for (int i = 0; i < screens.Length; i++)
                {
                    screens[i].SetActive(false);
                }
                screens[1].SetActive(true);
                currentActiveScreen = 1;
                goBackToPage = 1;


                break;

        }
    }

    public void OnClickOpenPrivacy()
    {
        Application.OpenURL("https://privacy.example/policy");
    }

    public void OpenMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }
}
