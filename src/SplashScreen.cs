using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SplashScreen : MonoBehaviour
{
    #region Unity Functions
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LoadNewScene());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    #endregion

    #region System initiated Functions
    IEnumerator LoadNewScene()
    {
        yield return new WaitForSeconds(3.0f);
        AsyncOperation async = SceneManager.LoadSceneAsync("MenuScene");

        while(!async.isDone)
        {
            yield return null;
        }

    }
    #endregion
}
