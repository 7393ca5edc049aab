/*
 * Places an obstacle at y -9 on one edge of a 20 by 20 square chosen by mode, turned to face
 * across it. It then moves forward at moveSpeed and rises at half that speed until it leaves the
 * square, where it is destroyed.
 */
using UnityEngine;

public class RisingObstacleScript : MonoBehaviour
{
    public float moveSpeed;
    // 0 forward
    // 1 left
    // 2 back
    // 3 right
    public int mode;

    void Start()
    {
        float yMax = -9;
        Debug.Log(mode);
        switch (mode) {
            case 0:
            // forward
                transform.position = new Vector3(0, yMax, -10);
                break;
            case 1:
            // left
                transform.Rotate(0, -90, 0);
                transform.position = new Vector3(10, yMax, 0);
                break;
            case 2:
            // back
                transform.Rotate(0, -180, 0);
                transform.position = new Vector3(0, yMax, 10);
                break;
            case 3:
            // right
                transform.Rotate(0, 90, 0);
                transform.position = new Vector3(-10, yMax, 0);
                break;
            default:
                break;
        }
    }

    void Update()
    {
        Vector3 currPos = transform.position;
        // Translate works in local space, so the rotation set in Start decides the direction of
        // travel; for example, moveSpeed 2 crosses 20 units in 10 s and rises 10, from -9 to 1.
        transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
        transform.Translate(Vector3.up * Time.deltaTime * moveSpeed / 2);
        // The check uses the position from before this frame's move, and it is strict, so a start
        // exactly on the edge survives.
        if (currPos.x > 10 || currPos.x < -10 || currPos.z > 10 || currPos.z < -10) {
            Destroy(gameObject);
        }
    }
}
