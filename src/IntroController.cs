/*
 * Runs the title screen. Start loads the default save data and shows its status, then loads the
 * default settings and controls. StartGame asks the level loader to move to level select.
 * submitCommandLine reads a typed "<fileType> <fileName>" pair, loads that player file, refreshes
 * the save text and reloads the settings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class IntroController : MonoBehaviour
{
    public GameObject levelLoader;
    public TextMeshProUGUI textSaveStatus;
    public TextMeshProUGUI commandLine;


    // Start is called before the first frame update
    void Start()
    {
        // Save data must be loaded before UpdateText reads activeSave.
        dataManager.Instance.LoadGameData("default", "default", "default");
        UpdateText();
        SettingsScript.Instance.LoadDefaults();
        SettingsScript.Instance.LoadControls();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Space))
        {

        }
    }

    public void StartGame()
    {
        StartCoroutine(LoadSceneTransition("levelSelect"));
    }

    IEnumerator LoadSceneTransition(string scene)
    {
        levelLoader.GetComponent<LevelLoader>().LoadLevel(scene);
        // The wait comes after LoadLevel has been requested and nothing follows it, so it does not
        // delay the transition.
        yield return new WaitForSeconds(1f);
    }

    public void UpdateText()
    {
        if (dataManager.Instance.activeSave.status == "fresh")
        {
            textSaveStatus.text = string.Format("Save Data: NO SAVE FOUND (Fresh Save created)");
        }
        else
        {
            textSaveStatus.text = string.Format("Save Data: FOUND ({0} runs)", dataManager.Instance.activeSave.runCount);
        }

    }

    public void submitCommandLine()
    {
        bool verbose = false;
        // Input is lowercased and zero-width spaces are removed before splitting on single spaces.
        // "Controls Foo" becomes ["controls","foo"], while a double space produces three parts and
        // is rejected.
        string[] query = commandLine.text.ToLower().Replace("\u200B", "").Split(' ');
        if (query.Length != 2)
        {
            Debug.LogWarning("Input Line requires 2 arguments: <fileType> <fileName>");
            return;
        }
        else
        {
            // An unknown first word loads nothing, but the text and settings below are still
            // refreshed.
            if (query[0] == "controls")
            {
                if (verbose)
                {
                    Debug.Log("Terminal Input: Change controls");
                }

                dataManager.Instance.LoadPlayerJSONFile("controls", query[1]);
            }
            else if (query[0] == "world")
            {
                if (verbose)
                {
                    Debug.Log("Terminal Input: Change world json");
                }

                dataManager.Instance.LoadPlayerJSONFile("world", query[1]);
            }
            else if (query[0] == "preset")
            {

                if (verbose)
                {
                    Debug.Log("Terminal Input: Change preset json");
                }
                dataManager.Instance.LoadPlayerJSONFile("preset", query[1]);
            }
        }

        //Reloading from file is a bit redundant, but it guarantees that in between runs, the file can be changed for any reason
        UpdateText();
        SettingsScript.Instance.LoadDefaults();
        SettingsScript.Instance.LoadControls();


    }


}
