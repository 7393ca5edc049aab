/*
 * Shows the selected level's name, description and saved progress on the world map. Update resizes
 * the info background every frame to fit the description text. UpdateText fills the texts and
 * shows the best-score panel only when the active save holds an entry for that level.
 * HideLevelInfo hides the info panel again.
 */
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class uiWorldMap : MonoBehaviour
{
    public TextMeshProUGUI textLevelName;
    public TextMeshProUGUI textLevelDescrip;
    public TextMeshProUGUI textNumAttempts;
    public TextMeshProUGUI textBestScore;
    public GameObject panelBestScore;
    public GameObject panelLevelInfo;
    public RectTransform bgLevelInfo;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(textLevelDescrip.GetPreferredValues());
        // The background is at least 100 high and grows to fit the description's preferred height.
        bgLevelInfo.sizeDelta = new Vector2(bgLevelInfo.sizeDelta.x, Mathf.Max(100f, textLevelDescrip.GetPreferredValues().y));
    }

    public void UpdateText(LevelClass level)
    {
        // Zeroes X and Z scale while keeping Y at 1; nothing in this class restores it.
        transform.localScale = new Vector3(0, 1, 0);

        textLevelName.text = level.displayName;
        textLevelDescrip.text = level.description;

        panelLevelInfo.SetActive(true);

        // Exists and then Find scan the progress list for the same id twice; the panel stays
        // hidden for a level never played.
        if (dataManager.Instance.activeSave.levelProgress.Exists(x => x.levelid == level.levelid))
        {
            panelBestScore.SetActive(true);
            SaveDataLevelElement thisLevelData = dataManager.Instance.activeSave.levelProgress.Find(x => x.levelid == level.levelid);
            textNumAttempts.text = thisLevelData.numRuns.ToString();
            // The best score is floored before formatting, so 12.9 shows as 12 rather than
            // rounding to 13.
            textBestScore.text = (System.Math.Floor(thisLevelData.personalBest)).ToString("F0");
        }
        else
        {
            panelBestScore.SetActive(false);
        }
    }

    public void HideLevelInfo()
    {
        Debug.Log("hide level info panel");
        panelLevelInfo.SetActive(false);
    }

}
