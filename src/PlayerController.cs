/*
 * Drives the player each frame: it reads the move, jump, teleport, fire and menu keys from the
 * control map, moves a CharacterController under its own gravity, and ends the run when the player
 * is crushed, falls too far or presses R. pullVars loads the tunables from the settings singleton,
 * and Start must call it before it fills the jump counter and the charge timer. The status field
 * links landing to jump recharge: a jump sets it to 1, the next grounded frame sets it to 2, and
 * jumps come back only in state 2. playerLost sets the lost flag that stops Update, freezes time
 * and starts the lose coroutines on the UI and score objects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public float moveSpeed;
    public float jumpForce;
    public float teleDistance;
    public float scrollScale;
    public float jumpDelay;
    public float currJumpDelay;
    public int maxNumJumps;
    public int currNumJumps;
    public GameObject deathLight;
    public GameObject normalLights;
    private int top;
    private int bottom;
    private int left;
    private int right;
    public CharacterController controller;
    private Vector3 moveDirection;
    public float gravityScale;
    public GameObject sensorPosX;
    public GameObject sensorNegX;
    public GameObject sensorPosZ;
    public GameObject sensorNegZ;
    public GameObject projectile;
    public GameObject projectileContainer;
    public GameObject orbHolder;
    public GameObject hoverCube;
    public GameObject camera;
    public float scroll;
    public bool enableTele;
    public bool enableScroll;
    public bool jumpInAir;
    public ScoreController scoreController;
    public eventManager eventManager;
    public bool crabWalk;
    public bool collToggle;
    public bool remap;
    private bool playerInput;
    private bool loopFall;
    private float fallCutoff;
    public ParticleSystem psJump;
    public uiScript uiScript;
    private bool lost;
    
    /// <summary>
    /// Set to 1 by a jump and to 2 by the next grounded frame; the recharge block in Update only
    /// runs in state 2.
    /// </summary>
    public int status = 1;
    public void pullVars() {
        maxNumJumps = (int)SettingsScript.Instance.GetVar("f", "playerMaxNumJumps");
        moveSpeed = SettingsScript.Instance.GetVar("f", "playerMoveSpeed");
        jumpForce = SettingsScript.Instance.GetVar("f", "playerJumpSpeed");
        teleDistance = SettingsScript.Instance.GetVar("f", "playerTeleportDistance");
        scrollScale = SettingsScript.Instance.GetVar("f", "playerTeleportScrollScale");
        jumpDelay = SettingsScript.Instance.GetVar("f", "playerJumpChargeTime");
        fallCutoff = SettingsScript.Instance.GetVar("f", "playerFallCutoff");
        enableTele = SettingsScript.Instance.GetVar("b", "playerTeleport");
        enableScroll = SettingsScript.Instance.GetVar("b", "playerTeleportScroll");
        jumpInAir = SettingsScript.Instance.GetVar("b", "playerJumpInAir");
        collToggle = SettingsScript.Instance.GetVar("b", "collisionsToggle");
        loopFall = SettingsScript.Instance.GetVar("b", "playerLoopFall");
    }
    // Start is called before the first frame update
    void Start()
    {
        pullVars();
        crabWalk = true;
        controller = GetComponent<CharacterController>();
        remap = true;
        // The counters start full, which is why this must come after pullVars.
        currNumJumps = maxNumJumps;
        currJumpDelay = jumpDelay;
        lost = false;
    }

    List<GameObject> currentCollisions = new List<GameObject>();
    // Update is called once per frame
    void Update()
    {
        // Playerlost
        if (lost) return;
        if (collToggle) {
            // When opposite sensors both touch a crushable object, the player is squeezed between
            // two of them on one axis, and that counts as a loss.
            if (sensorPosX.GetComponent<PlayerSensorScript>().hit && sensorNegX.GetComponent<PlayerSensorScript>().hit) {
                Debug.LogFormat("LOSE COLLISION");
                playerLost();
            }
            if (sensorPosZ.GetComponent<PlayerSensorScript>().hit && sensorNegZ.GetComponent<PlayerSensorScript>().hit){
                Debug.LogFormat("LOSE COLLISION");
                playerLost();
            }
        }
        // playerInput makes this event fire only once, on the first frame the player is below
        // height 2.
        if (transform.position.y < 2 && !playerInput) {
            playerInput = true;
            eventManager.onPlayerHitGround.Invoke();
        }
        if (Input.GetKeyDown(KeyCode.R)) {
            playerLost();
        }

        // Each new aim starts with no sideways offset.
        if (Input.GetKeyDown(dataManager.Instance.controlsDict["keyButton2"])) {
            scroll = 0;
        }

        if (Input.GetKey(dataManager.Instance.controlsDict["keyButton2"]) && enableTele) {
            if (enableScroll) {scroll += Input.GetAxis("Mouse ScrollWheel");}
            // The aim point is teleDistance ahead plus scroll*scrollScale to the right; for
            // example, teleDistance 5, scroll 0.2 and scrollScale 10 put it 5 units ahead and 2 to
            // the right.
            hoverCube.transform.position = transform.position + transform.forward * teleDistance + transform.right * scroll * scrollScale;
            hoverCube.GetComponent<MeshRenderer>().enabled = true;
            hoverCube.transform.rotation = Random.rotation;
        } else {
            hoverCube.GetComponent<MeshRenderer>().enabled = false;
        }
        // The teleport fires when the key is released, so the scroll offset aimed with the hover
        // preview while the key was held moves the landing sideways.
        if (Input.GetKeyUp(dataManager.Instance.controlsDict["keyButton2"]) && enableTele) {
            Debug.Log("dash");
            Debug.Log(transform.position);
            // The CharacterController is switched off around the position write so the move takes
            // effect, and it is back on before Move runs later in this frame.
            controller.enabled = false;
            controller.transform.position +=  transform.forward * teleDistance + transform.right * scroll * scrollScale;
            controller.enabled = true;
            
        }

        if (Input.GetKeyDown(dataManager.Instance.controlsDict["keyOptionsMenu"])) {
            SceneManager.LoadScene("menu");
        }
        if (Input.GetKeyDown(dataManager.Instance.controlsDict["keyButton1"])) {
            GameObject item = Instantiate(projectile);
            item.transform.parent = projectileContainer.transform;
            // The projectile spawns one unit above the player's position and is parented under the
            // container.
            item.transform.position = transform.position + new Vector3(0, 1, 0);
        }
        // increment num jumps
        if (status == 2) {
            // In state 2, one jump comes back every jumpDelay seconds until the count is full; for
            // example, jumpDelay 0.5 with 0 of 2 jumps refills both in about one second.
            if (currJumpDelay >= 0) {
                currJumpDelay -= Time.deltaTime;
            } else {
                if (currNumJumps < maxNumJumps) {
                    currNumJumps ++;
                    currJumpDelay = jumpDelay;
                    if (currNumJumps != maxNumJumps) {
                        currJumpDelay = jumpDelay;
                    }
                }
            }
        }
        // moveDirection is rebuilt from input every frame, so the vertical speed is saved here and
        // restored to carry jumps and gravity over.
        float y = moveDirection.y;
        int forwardI = System.Convert.ToInt32(Input.GetKey(dataManager.Instance.controlsDict["keyUp"]));
        int backwardI = System.Convert.ToInt32(Input.GetKey(dataManager.Instance.controlsDict["keyDown"]));
        int leftI = System.Convert.ToInt32(Input.GetKey(dataManager.Instance.controlsDict["keyLeft"]));
        int rightI = System.Convert.ToInt32(Input.GetKey(dataManager.Instance.controlsDict["keyRight"]));
        // Only the forward and back keys move the player; pressing both gives zero, and
        // normalizing a zero vector keeps it zero.
        moveDirection = transform.forward * (forwardI + -1 * backwardI);
        moveDirection = moveDirection.normalized * moveSpeed;
        moveDirection.y = y;
        float rotAmount = 2f;

        if (controller.isGrounded) {
            if (status == 1) {
                status = 2;
            }
            // Vertical speed is cleared on the ground so gravity doesn't pile up while the player
            // stands.
            moveDirection.y = 0;
            // Ground jumps use GetKey, so holding the key jumps again on each landing while jumps
            // remain.
            if (!jumpInAir && Input.GetKey(dataManager.Instance.controlsDict["keyJump"]) && currNumJumps > 0) {
                status = 1;
                currNumJumps --;
                moveDirection.y = jumpForce;
                psJump.Play();
            }
        }
        // The left and right keys turn the camera's target by 2 degrees per frame instead of
        // moving the player sideways.
        if (leftI == 1) {camera.GetComponent<CameraController>().target.Rotate(0, -rotAmount, 0);}
        if (rightI == 1) {camera.GetComponent<CameraController>().target.Rotate(0, rotAmount, 0);}


        // With jumpInAir set, each key press jumps whether or not the player is grounded, as long
        // as jumps remain.
        if (jumpInAir && Input.GetKeyDown(dataManager.Instance.controlsDict["keyJump"]) && currNumJumps > 0) {
            status = 1;
            currNumJumps --;
            moveDirection.y = jumpForce;
            psJump.Play();
        }
        // Gravity is scaled by 13; with the default of -9.81, vertical speed drops by about 127.5
        // units per second every second.
        moveDirection.y = moveDirection.y + (Physics.gravity.y * 13 * Time.deltaTime);
        
        controller.Move(moveDirection * Time.deltaTime);
        // Below -fallCutoff, loopFall drops the player back in from height 20 at the same x and z;
        // otherwise the run is lost.
        if (transform.position.y < -1 * fallCutoff) {
            if (loopFall) {
                controller.enabled = false;
                transform.position = new Vector3(transform.position.x, 20, transform.position.z); 
                controller.enabled = true;
            } else {
                playerLost();
            }
        }
    }
    public void playerLost() {
        // Update returns early from this point on.
        lost = true;
        normalLights.SetActive(false);
        GameObject deathLigt = Instantiate(deathLight);
        deathLigt.transform.position = transform.position;
        camera.GetComponent<CameraController>().Skybox_Lose();
        // These coroutines are started by name, so the strings must match method names on those
        // components; on ScoreController this saves the result.
        uiScript.StartCoroutine("gameLost");
        scoreController.StartCoroutine("gameLost");
        // A time scale of 0 stops all motion driven by deltaTime, including this class's movement
        // and the score timers.
        Time.timeScale = 0;
        StartCoroutine(camera.GetComponent<CameraController>().PauseCamera());
    }
}
