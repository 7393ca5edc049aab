/*
 * Drives a third-person camera that orbits a target and recolours the skybox. Start reads the
 * rotation speed from the current preset, moves the pivot onto the target, parents it there and
 * locks the cursor. Each LateUpdate recolours a private skybox copy, pitches the pivot with mouse
 * Y within a clamp, and then moves the camera according to `mode`. In mode 0 the mouse yaws the
 * target, in mode 2 the field of view narrows, and in mode 3 the camera pulls back and slowly
 * spins. The coroutines PauseCamera, ZoomIn and ZoomOut switch modes, and Skybox_Lose starts
 * reddening the skybox.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CameraController : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;
    public float rotateSpeed;
    public Transform pivot;
    public GameObject LevelLoader;
    public Material skybox;
    public float maxViewAngle;
    public float minViewAngle;
    public int validOpening;
    public bool invertY;
    public Color c1;
    public Color c2;
    public Color c3;
    /// <summary>
    /// Seconds of unscaled time before mode 3 starts spinning the target. It is reset to 1 on every
    /// mode 0 frame, so the spin always begins about one second after leaving mode 0.
    /// </summary>
    float timerRotateOnLose;
    Material skyboxCopy;

    bool turnRed;



    // Start is called before the first frame update
    void Start()
    {
        turnRed = false;
        // The three colours are assigned here, so any values set in the inspector are replaced at
        // start.
        c1 = Color.red;
        c2 = new Color32(200, 200, 240, 255);
        c3 = Color.black;

        // The speed is looked up by label in the current preset's float list.
        rotateSpeed = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "cameraRotationSpeedFixed").value;

        mode = 0;
        offset = new Vector3(0, 25, 25);
        pivot.transform.position = target.transform.position;
        // Parenting the pivot to the target makes it follow and turn with the target, while its
        // own x rotation holds the pitch.
        pivot.transform.parent = target.transform;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }



    // Update is called once per frame
    void LateUpdate()
    {
        // A copy of the skybox material is made once and recoloured every frame, so the shared
        // asset's colours are never changed.
        if (skyboxCopy == null) skyboxCopy = Instantiate(skybox);
        skyboxCopy.SetColor("_Color1", c1);
        skyboxCopy.SetColor("_Color2", c2);
        skyboxCopy.SetColor("_Color3", c3);

        RenderSettings.skybox = skyboxCopy;


        if (turnRed)
        {
            // The red channel of c2 grows by 0.01 every frame, so from 200/255 (about 0.78) it
            // passes 1.0 after about 22 frames.
            c2 = c2 + new Color(.01f, 0, 0);
        }
        var X = Input.GetAxis("Mouse X") * rotateSpeed;
        var Y = Input.GetAxis("Mouse Y") * rotateSpeed;


        //clamp min and max x view
        if (invertY)
        {
            pivot.Rotate(Y, 0, 0);
        }
        else
        {
            pivot.Rotate(-Y, 0, 0);
        }

        // eulerAngles.x is reported in 0–360, so 0–180 counts as pitch down and is capped at
        // maxViewAngle. For example, with maxViewAngle 60, a pitch of 75 becomes 60. The reset
        // also zeroes the pivot's world y and z rotation.
        if (pivot.rotation.eulerAngles.x > maxViewAngle)
        {
            if (pivot.rotation.eulerAngles.x < 180f)
            {
                pivot.rotation = Quaternion.Euler(maxViewAngle, 0, 0);
            }
        }

        // Above 180 means pitch up. With minViewAngle 30, a pitch of 300 (that is, −60) is raised
        // to 330 (−30).
        if (pivot.rotation.eulerAngles.x > 180f)
        {
            if (pivot.rotation.eulerAngles.x < 360f - minViewAngle)
            {
                pivot.rotation = Quaternion.Euler(360f - minViewAngle, 0, 0);
            }

        }


        // Mode 0: Rotate around the ball
        // Mode 1: stop dead
        // Mode 2: zoom in

        //rotate the offset and camera and ball
        float yAngle = target.eulerAngles.y;
        // The offset is always rotated by a fixed 70° pitch plus the target's yaw. At yaw 0,
        // offset (0,25,25) becomes about (0,−14.9,32.0), so the camera sits about 15 units above
        // the target and 32 behind it.
        Quaternion rotation = Quaternion.Euler(70, yAngle, 0);


        if (mode == 0)
        {
            target.Rotate(0, X, 0);
            //rotate the offset vector so that it is always the some distance above the ball
            transform.position = target.position - (rotation * offset);

            //stop camera from going below the ball
            if (transform.position.y < target.position.y)
            {
                // If the rotated offset would put the camera below the target, it is placed half a
                // unit under the target instead.
                transform.position = new Vector3(transform.position.x, target.position.y - .5f, transform.position.z);
            }

            transform.LookAt(pivot);


            // Holding keyButton2 adds to the offset on every frame, so how far the camera moves
            // out depends on the frame rate.
            if (Input.GetKey(dataManager.Instance.controlsDict["keyButton2"]))
            {
                offset += new Vector3(0, .1f, .1f);
            }
            timerRotateOnLose = 1;
        }

        if (mode == 2)
        {

            // Using unscaled time keeps the zoom running while Time.timeScale is 0. The field of
            // view drops about 12 degrees per second, with no floor in this code.
            gameObject.GetComponent<Camera>().fieldOfView -= 0.2f * Time.unscaledDeltaTime * 60;
        }

        if (mode == 3)
        {

            // Mode 3 uses the current yaw without mouse input and without the below-target
            // correction.
            transform.position = target.position - (rotation * offset);

            // The offset grows until y passes 50. From 25 this takes 250 frames, so y stops at
            // about 50.1 unless the key adds more.
            if (offset.y <= 50)
            {
                offset += new Vector3(0, .1f, .1f);
            }



            if (timerRotateOnLose <= 0f)
            {
                // After the delay the target spins 0.13° per frame.
                target.Rotate(0, .13f, 0);
            }
            else
            {
                timerRotateOnLose -= Time.unscaledDeltaTime;
            }

            transform.LookAt(pivot);


            if (Input.GetKey(dataManager.Instance.controlsDict["keyButton2"]))
            {
                offset += new Vector3(0, .1f, .35f);
            }


        }


    }

    /// <summary>
    /// Only a camera in mode 0 can be paused. StartCoroutine runs ZoomOut up to its first yield
    /// immediately, so mode is already 3 when this returns and mode 1 never reaches a frame.
    /// </summary>
    public IEnumerator PauseCamera()
    {
        if (mode != 0)
        {
            yield break;
        }
        mode = 1;
        StartCoroutine(ZoomOut());
        yield break;
    }

    public IEnumerator ZoomIn()
    {
        mode = 2;
        yield return null;
    }

    public IEnumerator ZoomOut()
    {
        mode = 3;
        yield return null;
    }

    /// <summary>
    /// turnRed is private and is only cleared in Start, so the reddening lasts until the component
    /// starts again.
    /// </summary>
    public void Skybox_Lose()
    {
        turnRed = true;
    }


    /// <summary>
    /// LateUpdate has branches for modes 0, 2 and 3. In mode 1 the camera keeps its last transform.
    /// </summary>
    public int mode;


}
