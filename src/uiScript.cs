/*
 * Shows the end-of-run score screen and handles its keys. Start hides the three panels. gameLost,
 * after a real-time pause, shows the score and progress panels, slides them across each other and
 * switches to mode 1, the only mode in which Space and Escape load a level. getScoreData fills the
 * score texts from the preset and the level's saved data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class uiScript : MonoBehaviour
{
    public GameObject panelScore;
    public GameObject panelProgress;
    public GameObject panelControls;
    public TextMeshProUGUI textScore;
    public TextMeshProUGUI textBestScore;
    public LevelLoader levelLoader;
    private int mode;
    private SaveDataLevelElement levelData;
    
    
    void Start()
    {
        panelScore.SetActive(false);
        panelProgress.SetActive(false);
        panelControls.SetActive(false);
        mode = 0;
    }

    private IEnumerator gameLost()
    {
        Debug.Log("gameLOSTTT");
        // Real-time waits keep running when Time.timeScale is 0, so the screen still appears in a
        // paused game.
        yield return new WaitForSecondsRealtime(1.5f);
        panelScore.SetActive(true);
        panelProgress.SetActive(true);
        panelScore.GetComponent<RectTransform>().anchoredPosition = new Vector3(-90f, 0f, 0f);
        panelProgress.GetComponent<RectTransform>().anchoredPosition = new Vector3(90f, 0f, 0f);
        // Started by method name, so renaming movePanels breaks this call silently.
        StartCoroutine("movePanels");

        mode = 1;
    }

    private IEnumerator movePanels()
    {
        // Runs for 3 unscaled seconds.
        float duration = Time.unscaledTime + 3.0f;

        while (Time.unscaledTime < duration)
        {
            Debug.Log("movePANELS");
            // Each frame moves a panel at most 2 units: score from -90 toward 97, progress from 90
            // toward -97, 187 units each, about 94 frames.
            panelScore.GetComponent<RectTransform>().anchoredPosition = Vector3.MoveTowards(panelScore.GetComponent<RectTransform>().anchoredPosition, new Vector3(97f, 0f, 0f), 2f);
            panelProgress.GetComponent<RectTransform>().anchoredPosition = Vector3.MoveTowards(panelProgress.GetComponent<RectTransform>().anchoredPosition, new Vector3(-97f, 0f, 0f), 2f);
            yield return null;
        }
    }

    public void getScoreData(SaveDataLevelElement saveData)
    {
        levelData = saveData;
        // F3 keeps three decimals: 12.3456 shows as 12.346.
        textScore.text = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "finalScore").value.ToString("F3");
        textBestScore.text = saveData.personalBest.ToString("F3");
    }

    void Update()
    {
        // Mode 0 ignores input, so keys do nothing until gameLost has run.
        if (mode == 1) {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                levelLoader.LoadLevel("sss");
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                levelLoader.LoadLevel("levelSelect");
            }

        }
    }
}
