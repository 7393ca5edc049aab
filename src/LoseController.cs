using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;


// LOSE = runs ended with a loss
// We update level progress
// We have read-out for next steps and what they do
public class LoseController : MonoBehaviour
{
    public TextMeshProUGUI textScore;
    public GameObject levelLoader;

    // Start is called before the first frame update
    void Start()
    {
        // The cursor is released because the game scenes lock and hide it.
        enabled = true;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        //in level progress tracker, add (+1) fails to current level, if not present, create and set to 1
        if (dataManager.Instance.activeSave.levelProgress.Exists(x => x.levelid == dataManager.Instance.activeSave.indexLevelCurrent))
        {
            Debug.Log("Level played, updating data");
            dataManager.Instance.activeSave.levelProgress.Find(x => x.levelid == dataManager.Instance.activeSave.indexLevelCurrent).numRuns += 1;
        }
        else
        {
            Debug.Log("Level save not found, creating");
            SaveDataLevelElement temp = new SaveDataLevelElement();
            temp.numRuns = 1;
            temp.levelid = dataManager.Instance.activeSave.indexLevelCurrent;
            dataManager.Instance.activeSave.levelProgress.Add(temp);
        }

        // This is saved straight away so the run count survives even if the player quits from this
        // screen.
        dataManager.Instance.SavePlayerData();

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayGame()
    {
        // The current preset is reloaded before the scene change so the next run starts from fresh
        // values.
        StartCoroutine(ReloadPreset());
        StartCoroutine(LoadSceneTransition("sss"));
    }

    IEnumerator ReloadPreset()
    {
        SettingsScript.Instance.loadPresetJSON(dataManager.Instance.presetObject.presetGroupName, SettingsScript.Instance.currPreset.name, 0, true);
        yield return null;
    }


    IEnumerator LoadSceneTransition(string scene)
    {
        levelLoader.GetComponent<LevelLoader>().LoadLevel(scene);
        yield return null;
    }

    public void OpenOptions()
    {
        StartCoroutine(LoadSceneTransition("levelSelect"));
    }
}
