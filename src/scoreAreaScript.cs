/*
 * Sizes a scoring zone from the world size and tracks whether the player is inside it. The zone is
 * active only in the "timeArea" score mode, and the player flag changes only while it is active.
 */
using UnityEngine;

public class scoreAreaScript : MonoBehaviour
{
    public bool entityActive;
    public bool playerInside;
    
    public string scoreMode;

    void Start()
    {
        playerInside = false;

        // Visualizer: Floats
        float worldSize = SettingsScript.Instance.GetCalculation("worldSize");
        float scoreArea = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "scoreArea").value;
        float area = worldSize * scoreArea;
        scoreMode = SettingsScript.Instance.GetVar("s", "scoreMode");

        // X and Z scale are the area divided by 10: worldSize 50 with scoreArea 0.2 gives area 10
        // and scale 1.
        transform.localScale = new Vector3(area / 10, transform.localScale.y, area / 10);

        entityActive = scoreMode == "timeArea";
    }

    // Update is called once per frame
    void Update()
    {
        // Once SetActive(false) runs, Unity stops calling Update on this object, so this code
        // cannot turn it back on.
        if (entityActive)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
         if (other.name == "Player" && entityActive)
         {
             playerInside = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.name == "Player" && entityActive)
        {
            playerInside = false;
        }
    }

}
