using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene switcher. It plays the cross-fade and then loads the named scene.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    public GameObject crossFade;
    
    public void PlayGame()
    {
        StartCoroutine(LoadSceneTransition("sss"));
    }

    //This is now made to take a string as input to decide what next scene to load
    public void LoadLevel(string scene)
    {
        StartCoroutine(LoadSceneTransition(scene));
    }

    //This is now made to take a string as input to decide what next scene to load
    IEnumerator LoadSceneTransition(string scene)
    {
        Debug.LogFormat("Start Transition (into {0})", scene);
        crossFade.GetComponent<Animator>().SetTrigger("Start");
        // Realtime waiting lets the fade finish even when the game is paused with timeScale 0.
        yield return new WaitForSecondsRealtime(.2f);
        // timeScale is restored before the load so the new scene does not start frozen.
        Time.timeScale = 1f;
        SceneManager.LoadScene(scene);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
