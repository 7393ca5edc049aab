using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class cameraWorldMap : MonoBehaviour
{
    [HideInInspector]
    public Camera cameraObj;        // the camera for rotation and zooming

    [Tooltip("The camera that is on this GameObject, and has the MapCam script")]
    
    public List<CamPointClass> cameraPointList;     // Camera Distance List (Field of Views)

    public GameObject containerMapPoints;   // Parent of the map points 

    public Vector3[] locations;             // The transform array of the map points

    public float rotateSpeed = 0.2f;        // the sensitivity of the camera

    [Tooltip("The Player gameobject that should correspond to 'Player'")]
    
    public GameObject player;

    public float targetFOV;     // the target field of view of the camera

    public Transform pivot; //the point at which the camera pivots around
    public Transform target;
    public Vector3 offset;

    void Start()
    {
        //CAMERA ROTATION

        target = player.transform; // target the player

        pivot.transform.position = player.transform.position; // set the pivot to the player

        pivot.transform.parent = player.transform; // set the parent to the player, so it sticks 

        offset = new Vector3(0.0f, 50f, 54f); //set the offsets to a distance that makes the player visible




        cameraObj = GetComponent<Camera>(); // set the camera

        cameraPointList = dataManager.Instance.worldObject.camDistPoints; // fields of view as list of class CampointClass

        // store the locations in a list

        locations = new Vector3[cameraPointList.Count];

        // initialize world points
        for (int i = 0; i < containerMapPoints.transform.childCount; i++)
        {
            mapPointScript point = containerMapPoints.transform.GetChild(i).GetComponent<mapPointScript>();


            // if point has camera ref, then its transform is added to location array
            if (cameraPointList.Exists(x => x.index == point.index))
            {

                // The location takes the slot of the camera entry with the same index, so
                // locations[k] and cameraPointList[k] describe the same point.
                locations[cameraPointList.FindIndex(x => x.index == point.index)] = point.transform.position;

            }

        }

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

    }

    // Update is called once per frame
    void Update()
    {
        List<(float, int)> distanceList = new List<(float, int)>();

        // Add a distance comparision between the player and all valid map points
        // Add a tuple (FLoatDistance, intIndex)
        int index = 0;
        foreach (var point in locations)
        {
            distanceList.Add((Vector3.Distance(player.transform.position, point), index));
            index++;
        }

        // Sort the tuple list so shortest distance is first
        distanceList.Sort();


        // take the field of view of the closest point
        this.targetFOV = cameraPointList[distanceList[0].Item2].fov;

        // Moves 20% of the gap per 60 fps frame; scaling by deltaTime times 60 keeps the easing
        // speed about the same at other frame rates.
        cameraObj.fieldOfView += (this.targetFOV - cameraObj.fieldOfView) * 0.2f * Time.deltaTime * 60;
    }
    private void LateUpdate()
    {
        // CAMERA ROTATION

        float X = Input.GetAxis("Mouse X") * rotateSpeed;

        float Y = Input.GetAxis("Mouse Y") * rotateSpeed;


        float upBound = 90f;
        float downBound = 40f;

        // Pitch between the upper bound and 180 is clamped down to 90 degrees.
        if (pivot.rotation.eulerAngles.x > upBound)
        {
            if (pivot.rotation.eulerAngles.x < 180f)
            {
                pivot.rotation = Quaternion.Euler(upBound, 0, 0.0f);
            }
        }

        // Euler angles wrap into 0 to 360, so a pitch of -50 reads as 310; values below 320 are
        // clamped to 320 (-40).
        if (pivot.rotation.eulerAngles.x > 180f)
        {
            if (pivot.rotation.eulerAngles.x < 360f - downBound)
            {
                pivot.rotation = Quaternion.Euler(360f - downBound, 0, 0.0f);
            }
        }


        // Start Rotation

        float yEulerRotation = pivot.eulerAngles.y;
        // The offset is always applied at a fixed 70 degree pitch, so the clamped pivot pitch does
        // not affect camera height.
        Quaternion quatTarget = Quaternion.Euler(70f, yEulerRotation, 0f);



        // Horizontal mouse turns the player itself; the pivot is parented to it, so the camera yaw
        // follows.
        target.Rotate(0, X, 0);

        transform.position = target.position - (quatTarget * offset);

        if (transform.position.y < target.position.y)
        {
            // Keeps the camera from dropping below the player by pinning it half a unit under the
            // target.
            transform.position = new Vector3(transform.position.x, target.position.y - 0.5f, transform.position.z);

        }


        transform.LookAt(pivot); //look at the target gameobject position

        // End Rotate

    }
}
