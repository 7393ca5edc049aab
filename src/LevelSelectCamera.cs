using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Level select camera. It orbits the board under the mouse, and its info board is repositioned
/// every frame.
/// </summary>
public class LevelSelectCamera : MonoBehaviour
{
    public Transform target;
    Vector3 offset;
    public float rotateSpeed;
    public Transform pivot;
    public GameObject LevelLoader;
    public float maxViewAngle;
    public float minViewAngle;
    public int validOpening;
    public bool invertY;
    public GameObject infoBoard;
    public int mode;



    // Start is called before the first frame update
    void Start()
    {
        mode = 0;
        // This sits further out than the in-game camera so the whole board is in view.
        offset = new Vector3(0, 50, 54);
        pivot.transform.position = target.transform.position;
        pivot.transform.parent = target.transform;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    // Update is called once per frame
    void LateUpdate()
    {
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

        // Euler x is in 0..360. Downward pitch beyond maxViewAngle is clamped, and upward pitch
        // shows up as 360 minus the angle.
        if (pivot.rotation.eulerAngles.x > maxViewAngle)
        {
            if (pivot.rotation.eulerAngles.x < 180f)
            {
                pivot.rotation = Quaternion.Euler(maxViewAngle, 0, 0);
            }
        }

        if (pivot.rotation.eulerAngles.x > 180f)
        {
            if (pivot.rotation.eulerAngles.x < 360f - minViewAngle)
            {
                pivot.rotation = Quaternion.Euler(360f - minViewAngle, 0, 0);
            }

        }


        // Mode 0: Rotate Around board
        // Mode 1: Rotate around selected Level
        // Mode 2: zoom in

        //rotate the offset and camera and ball
        float yAngle = target.eulerAngles.y;
        Quaternion rotation = Quaternion.Euler(70, yAngle, 0);

        if (mode == 0)
        {


            target.Rotate(0, X, 0);
            //rotate the offset vector so that it is always the some distance above the ball
            transform.position = target.position - (rotation * offset);

            //stop camera from going below the ball
            if (transform.position.y < target.position.y)
            {
                transform.position = new Vector3(transform.position.x, target.position.y - .5f, transform.position.z);
            }

            transform.LookAt(pivot);
        }

        if (mode == 2)
        {

            gameObject.GetComponent<Camera>().fieldOfView -= 0.2f * Time.unscaledDeltaTime * 60;
        }
        //position info board depending on camera position
        infoBoard.GetComponent<levelSelectInfoScreen>().UpdatePos();

    }



    /// <summary>
    /// This only runs from mode 0. It bumps the field of view by 10, waits half a second, zooms in,
    /// and after another second loads the lose screen. Realtime waits work while paused.
    /// </summary>
    public IEnumerator PauseCamera()
    {
        if (mode != 0)
        {
            yield break;
        }
        mode = 1;
        Debug.Log("Pre yeild");
        this.GetComponent<Camera>().fieldOfView += 10;

        yield return new WaitForSecondsRealtime(.5f);

        StartCoroutine(ZoomIn());
        yield return new WaitForSecondsRealtime(1f);
        this.LevelLoader.GetComponent<LevelLoader>().LoadLevel("loseScreen");
    }

    public IEnumerator ZoomIn()
    {
        mode = 2;
        yield return null;
    }


}//EOF
