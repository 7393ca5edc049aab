using UnityEngine;

public class scriptObstacleContainer : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // To be triggered from the Game Controller at runtime, when the obstacles and phases are loaded
    public void UpdateChildrenVars()
    {
        Debug.Log("Updating all obstacles..");
        for (int i = 0; i < transform.childCount; i++)
        {
            // Every child must carry an IGameObstacle component; a child without one makes
            // GetComponent return null and the call throws.
            transform.GetChild(i).gameObject.GetComponent<IGameObstacle>().phaseStart();
        }
    }
}
