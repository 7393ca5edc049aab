/*
 * Sets up the look of one world map point. It starts with the plain material and with coordinate
 * and index labels, both hidden. When pointActive was set before Start, it switches to the level
 * material and relabels with the level's display name.
 */
using UnityEngine;
using TMPro;

public class mapPointScript : MonoBehaviour
{
    public int index;
    public PointClass pointInfo;

    public LevelClass levelInfo;

    public Material levelMaterial;
    public Material pointMaterial;
    public TextMeshPro labelLocation;
    public TextMeshPro labelIndex;

    public bool pointActive;

    void Start()
    {
        GetComponent<MeshRenderer>().sharedMaterial = pointMaterial;

        labelLocation.text = pointInfo.location.x.ToString() + "," + pointInfo.location.y.ToString() + "," + pointInfo.location.z.ToString();
        labelIndex.text = pointInfo.index.ToString();
        labelLocation.gameObject.SetActive(false);
        labelIndex.gameObject.SetActive(false);

        // mark points that lead to a level
        if(pointActive)
        {
            // The location text gains the index on a second line, and both labels stay hidden.
            labelLocation.text = pointInfo.location.x.ToString() + "," + pointInfo.location.y.ToString() + "," + pointInfo.location.z.ToString();
            labelLocation.text += "\n ind: " + pointInfo.index.ToString();
            labelIndex.text = levelInfo.displayName;
            GetComponent<MeshRenderer>().sharedMaterial = levelMaterial;
        }
    }

    void Update()
    {
    }
}
