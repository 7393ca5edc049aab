/*
 * Keeps a level info panel floating in front of the main camera and fills it with the chosen
 * level's details. UpdatePos eases it toward a point targetDist ahead of the camera at the
 * player's height. Update eases its yaw, roll and width toward the camera and
 * cameraWorldMap.targetFOV. UpdateText resets its scale and swaps in the text.
 */
using UnityEngine;

using TMPro;

public class levelSelectInfoScreen : MonoBehaviour
{
    public GameObject pivot;
    public float targetDist;
    public float close;
    public float far;
    public GameObject playerObj;

    public TextMeshPro textLevelTitle;
    public TextMeshPro textLevelDescrip;
    public TextMeshPro textPersonalBest;
    public TextMeshPro textNumRuns;
    public GameObject playerInfo;

    public cameraWorldMap cameraWorldMap;

    public int index;

    // Start is called before the first frame update
    void Start()
    {
        // These overwrite any inspector values, and the panel starts at the close distance.
        close = 80;
        far = 20;
        targetDist = close;
    }

    public void UpdatePos()
    {
        // At 60 fps each call closes about 20 percent of the gap, so a panel 10 units away moves
        // 2.
        transform.position += (Camera.main.transform.position + Camera.main.transform.forward * targetDist - transform.position) * 0.2f * Time.deltaTime * 60.0f;
        transform.position = new Vector3(transform.position.x, playerObj.transform.position.y, transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 angles = transform.eulerAngles;
        // The shortest turn is taken, so crossing 0/360 is a small correction.
        angles.y += Mathf.DeltaAngle(angles.y, Camera.main.transform.eulerAngles.y) * 0.2f * Time.deltaTime * 60.0f;
        angles.z += Mathf.DeltaAngle(angles.z, Camera.main.transform.eulerAngles.z) * 0.2f * Time.deltaTime * 60.0f;

        transform.eulerAngles = angles;

        // A targetFOV of 70 gives a target scale of (2, 1, 2).
        float ang = cameraWorldMap.targetFOV / 35f;
        Vector3 targetSize = new Vector3(ang, 1, ang);
        transform.localScale += (targetSize - transform.localScale) * 0.2f * Time.deltaTime * 60.0f;
    }

    public void UpdateText(LevelClass level)
    {
        // Flattening x and z lets Update grow the panel back open.
        transform.localScale = new Vector3(0,1,0);

        textLevelTitle.text = level.displayName;
        textLevelDescrip.text = level.description;
        
        if(dataManager.Instance.activeSave.levelProgress.Exists(x => x.levelid == level.levelid))
        {
            playerInfo.SetActive(true);
            SaveDataLevelElement prog = dataManager.Instance.activeSave.levelProgress.Find(x => x.levelid == level.levelid);
            textNumRuns.text = prog.numRuns.ToString();
            textPersonalBest.text = prog.personalBest.ToString("F3");
        }
        else
        {
            playerInfo.SetActive(false);
        }

    }
}
