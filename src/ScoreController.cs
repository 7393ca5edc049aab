/*
 * Keeps the score for the current score-target mode, shows it on two world text labels and a GUI
 * label, and holds its own height one unit above the player. In time mode it counts seconds once
 * the player is low enough and moves to the next wave when the wave time reaches the target's
 * duration. In orbs mode it keeps the orb holder stocked, and in tile mode it only shows the
 * score. gameLost stores the final score in the current preset, then updates and saves the level's
 * run count and personal best.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class ScoreController : MonoBehaviour
{

    public GameObject topText;
    public GameObject bottomText;
    public GameObject leftText;
    public GameObject rightText;
    public GameObject backboard;
    public GameObject scoreOrb;
    public GameObject orbHolder;
    public GameObject player;
    public TextMeshProUGUI scoreGUI;
    public uiScript uiScript;
    public float rawScore, waveScore;
    public float yHeight = 0.5f;
    public scoreAreaScript scoreArea;
    private ScoreTargetClass scoreTarget;
    public float gap;
    public string scoreMode;
    public float numOrbs, worldSize;
    public int currentPhase;
    public eventManager eventManager;

    // Start is called before the first frame update
    void Start()
    {
        // gap places the side labels beyond the backboard; for example, a backboard z scale of 2
        // gives 2.12, so with worldSize 20 the left label sits at x -12.12.
        gap = backboard.transform.localScale.z * 1.5f - 0.88f;
        pullVars();

        leftText.transform.position = new Vector3(-worldSize/2 - gap, yHeight, 0);
        rightText.transform.position = new Vector3(worldSize/2 + gap, yHeight, 0);
        rawScore = 0;
        waveScore = 0;
    }

    public void pullVars() {
        scoreTarget = SettingsScript.Instance.GetScoreTarget();
        numOrbs = (int)SettingsScript.Instance.GetVar("f", "numOrbs");
        scoreMode = SettingsScript.Instance.GetVar("s", "scoreMode");
        worldSize = SettingsScript.Instance.GetCalculation("worldSize");
        waveScore = 0;
    }
    public IEnumerator gameLost() {
        // update score
        SettingsScript.Instance.currPreset.vars.f.Find(
            x => x.label == "finalScore").value = rawScore;


        // update save
        SaveDataLevelElement newData = new SaveDataLevelElement();
        if (dataManager.Instance.activeSave.levelProgress.Exists( x => x.levelid == dataManager.Instance.activeSave.indexLevelCurrent)) {
            Debug.Log("Level played, updating data");
            newData = dataManager.Instance.activeSave.levelProgress.Find( x => x.levelid == dataManager.Instance.activeSave.indexLevelCurrent);
            newData.numRuns ++;
            // The personal best only changes when the new score is strictly higher.
            if (newData.personalBest < rawScore) {
                newData.personalBest = rawScore;
            }
        } else {
            Debug.Log("Level save not found, creating");
            // A first run creates the record with one run and this score as its best.
            newData.numRuns = 1;
            newData.personalBest = rawScore;
            newData.levelid = dataManager.Instance.activeSave.indexLevelCurrent;
            dataManager.Instance.activeSave.levelProgress.Add(newData);
        }

        uiScript.getScoreData(newData);

        // The save is written after the UI has been given the record.
        dataManager.Instance.SavePlayerData();

        // All the work above runs synchronously when the coroutine starts; this yield just ends it
        // one frame later.
        yield return null;
    }
    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x,  player.GetComponent<PlayerController>().transform.position.y + 1, transform.position.z);
        if (scoreTarget.mode == "time") {
            // Counting starts on the first frame the player is at or below height 1.5; after that
            // rawScore is positive, so it keeps counting.
            if (rawScore > 0 || player.transform.position.y <= 1.5) {
                rawScore += Time.deltaTime;
                waveScore += Time.deltaTime;
            }
            if (waveScore >= scoreTarget.duration) {
                SettingsScript.Instance.NextWave();
                eventManager.onPhaseChange.Invoke();
            }
            leftText.GetComponent<TextMeshPro>().text = rawScore.ToString("F2");
            rightText.GetComponent<TextMeshPro>().text = rawScore.ToString("F2");
            scoreGUI.text = rawScore.ToString("F2");
        } else if (scoreTarget.mode == "orbs") {
            // This loop runs until the holder has numOrbs children, so orbs that leave the holder
            // are replaced.
            while (orbHolder.transform.childCount < numOrbs) {
                GameObject newScoreOrb = Instantiate(scoreOrb);
                // New orbs are placed in the central 80% of the world at height 0.5; worldSize 20
                // gives x and z between -8 and 8.
                float safetyArea = worldSize * 0.8f;
                newScoreOrb.transform.parent = orbHolder.transform;
                newScoreOrb.transform.position = new Vector3(Random.Range(-safetyArea/2, safetyArea/2), 0.5f, Random.Range(-safetyArea/2, safetyArea/2));
            }
            leftText.GetComponent<TextMeshPro>().text = rawScore.ToString();
            rightText.GetComponent<TextMeshPro>().text = rawScore.ToString();
            scoreGUI.text = rawScore.ToString();
        } else if (scoreTarget.mode == "tile") {
            leftText.GetComponent<TextMeshPro>().text = rawScore.ToString();
            rightText.GetComponent<TextMeshPro>().text = rawScore.ToString();
            scoreGUI.text = rawScore.ToString();
        }
    }
}
