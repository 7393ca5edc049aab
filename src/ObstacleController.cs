using UnityEngine;

/// <summary>
/// Hazard that enters from one of four edges of a 20 by 20 area and moves straight across.
/// </summary>
public class ObstacleController : MonoBehaviour
{

    public float moveSpeed;
    public int mode;



    // Start is called before the first frame update
    void Start()
    {
        float heightBottom = 0.9f;
        Debug.Log(mode);
        // Each mode rotates the hazard so that its forward direction points across the area,
        // toward the opposite edge.
        switch (mode)
        {
            case 0:
                //set from bottom 
                transform.position = new Vector3(0, heightBottom, -10);
                break;
            case 1:
                //rotate to down
                transform.Rotate(0, -90, 0);
                transform.position = new Vector3(10, heightBottom, 0);
                break;
            case 2:
                //rotate to top
                transform.Rotate(0, -180, 0);
                transform.position = new Vector3(0, heightBottom, 10);
                break;
            case 3:
                //rotate to left
                transform.Rotate(0, 90, 0);
                transform.position = new Vector3(-10, heightBottom, 0);
                break;
            default:
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The check uses the position from before the move, so the hazard is removed one frame
        // after it leaves.
        Vector3 tempPos = transform.position;
        transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);

        // maxworld size is 20 x 20
        if (tempPos.x > 10 || tempPos.x < -10 || tempPos.z > 10 || tempPos.z < -10)
        {
            Destroy(gameObject);
        }
    }
}
