/*
 * Moves the player marker across the world map along each point's stored paths and launches the
 * level at the current point. Awake copies points and levels from
 * dataManager.Instance.worldObject, spawns a marker per point and fills lookup, which turns a
 * point's list position into the index value that paths use. Update takes input only once the
 * marker has reached its current point. It then remaps the direction keys to the camera's facing,
 * follows nonzero paths, resizes markers and refreshes the info UI. On space it loads the level's
 * preset, saves progress and starts the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TMPro;

public class levelSelectScript : MonoBehaviour
{
    public List<Vector3> target = new List<Vector3>();
    public float speed;

    public TextMeshPro textLevelTitle;
    public TextMeshPro textLevelDescrip;

    public GameObject mapPoint;

    public GameObject levelLoader;

    /// <summary>
    /// Position of the marker's current point in the points list, not its index value; Awake
    /// restores it from the save.
    /// </summary>
    int current;

    public GameObject camera;
    public GameObject cube;

    public GameObject containerPoints;

    public uiWorldMap uiWorldMap;

    // filename for the json data
    public string fileLevelInfo;

    /// <summary>
    /// lookup[listPosition] holds that point's index value, and System.Array.IndexOf on it turns a
    /// path's index value back into a list position.
    /// </summary>
    public int[] lookup;

    // point info
    public List<string> levelNames;
    public List<string> levelDescrip;
    /// <summary>
    /// softIndex is the point's position in worldObject.points, and hardIndex is its own index
    /// field, which is what paths and a level's pointIndex refer to.
    /// </summary>
    public struct Coord
    {
        public int hardIndex;
        public int softIndex;
        public Vector3 location;
        public Coord(int softIndex, int hardIndex, Vector3 location)
        {
            this.hardIndex = hardIndex;
            this.softIndex = softIndex;
            this.location = location;
        }
    }

    public List<Coord> points;

    public List<LevelClass> levels;

    //Mousing
    public bool onLevel;

    void Awake()
    {
        transform.position = new Vector3(transform.position.x, 10, transform.position.z);
        speed = 50;

        current = dataManager.Instance.activeSave.indexPointCurrent;
        points = Enumerable.Range(0, dataManager.Instance.worldObject.points.Count).Select(x => new Coord(x, dataManager.Instance.worldObject.points[x].index, dataManager.Instance.worldObject.points[x].location)).ToList();
        levels = Enumerable.Range(0, dataManager.Instance.worldObject.levels.Count).Select(x => dataManager.Instance.worldObject.levels[x]).ToList();
        

        // Sized two beyond the point count; slots that no point writes stay 0.
        lookup = new int[dataManager.Instance.worldObject.points.Count + 2];
        for (int i = 0; i <= points.Count - 1; i++)
        {
            GameObject newMapPoint = Instantiate(mapPoint);
            newMapPoint.transform.position = points[i].location;
            newMapPoint.GetComponent<mapPointScript>().pointInfo = dataManager.Instance.worldObject.points[i];
            newMapPoint.GetComponent<mapPointScript>().index = dataManager.Instance.worldObject.points[i].index;
            lookup[points[i].softIndex] = points[i].hardIndex;
            
            // check if current point is on a level
            if (levels.Exists(x => x.pointIndex == points[i].hardIndex))
            {
                // A point becomes a level marker when some level's pointIndex equals its index
                // value.
                newMapPoint.GetComponent<mapPointScript>().pointActive = true;
                newMapPoint.GetComponent<mapPointScript>().levelInfo = levels.Find(x => x.pointIndex == points[i].hardIndex);
                
            }
            newMapPoint.transform.parent = containerPoints.transform;
        }
        fileLevelInfo = "/Scripts/data/levels.json";
    }

    // Update is called once per frame
    void Update()
    {
        int places = 1;
        // With places at 1 this compares rounding to whole units: x 3.4 against a point at 3.0
        // counts as arrived, while 3.6 does not.
        bool atX = Mathf.Round(transform.position.x * places) / places == Mathf.Round(points[current].location.x);
        bool atY = Mathf.Round(transform.position.y * places) / places == Mathf.Round(points[current].location.y);
        bool atZ = Mathf.Round(transform.position.z * places) / places == Mathf.Round(points[current].location.z);

        bool left = Input.GetKey(dataManager.Instance.controlsDict["keyLeft"]);
        bool right = Input.GetKey(dataManager.Instance.controlsDict["keyRight"]);
        bool up = Input.GetKey(dataManager.Instance.controlsDict["keyUp"]);
        bool down = Input.GetKey(dataManager.Instance.controlsDict["keyDown"]);

        // rotation.y is the y component of the camera's quaternion, not an angle in degrees, and
        // its range picks one of four key layouts below.
        int camAngle = 0;

        // if loading pos is 1 then continue (which is the expected normal behavior)
        // else, swap directions
        if(Mathf.Abs(camera.transform.rotation.y) < 0.3536f)
        {
            camAngle = 1;    
        }
        else
        {
            if(camera.transform.rotation.y > 0.3536f && camera.transform.rotation.y < 0.8f)
            {
                camAngle = 2;
            }
            else if(camera.transform.rotation.y < -0.3536f && camera.transform.rotation.y > -0.8f)
            {
                camAngle = 3;
            }
            else
            {
                camAngle = 4;
            }
        }

        // In layout 2 keyRight acts as up, keyUp as left, keyLeft as down and keyDown as right.
        // Layout 3 is the reverse turn, with keyRight as down, keyUp as right, keyLeft as up and
        // keyDown as left. Layout 4 swaps up with down and left with right.
        if(camAngle != 1)
        {
            // these are opposite
            if(camAngle == 2)
            {
                // swap
                right = Input.GetKey(dataManager.Instance.controlsDict["keyDown"]);
                left = Input.GetKey(dataManager.Instance.controlsDict["keyUp"]);
                up = Input.GetKey(dataManager.Instance.controlsDict["keyRight"]);
                down = Input.GetKey(dataManager.Instance.controlsDict["keyLeft"]);
            }else if(camAngle == 3)
            {
                (down, right, up, left) = (right, up, left, down);
            }else{
                (up, down) = swap(up, down);
                (left, right) = swap(left, right);
            }
        }


        // Input is ignored while the marker is still travelling. The four checks run in order
        // against the updated current, so two held keys can advance two hops in one frame.
        if (atX && atY && atZ)
        {
            bool canMove = false;
            // check left
            if(left)
            {
                // if we can move left, then enable moving later
                // (we'll make sure we can move)
                if(dataManager.Instance.worldObject.points[current].paths[1] != 0)
                {
                    canMove = true;
                    // paths holds neighbour index values in the order up, left, down, right, with
                    // 0 meaning no path, and IndexOf maps the neighbour back to a list position.
                    current = System.Array.IndexOf(lookup, dataManager.Instance.worldObject.points[current].paths[1]);
                    if(levels.Exists(x => x.pointIndex == current))
                    {
                        onLevel = true;
                    }
                    else
                    {
                        onLevel = false;
                    }
                }

                // The animation plays whenever the key is held here, even if no path leads that
                // way.
                cube.GetComponent<Animation>().Play("PlayerLeft");
            }

            if(right)
            {
                // if we can move right, then enable moving later
                // (we'll make sure we can move)
                if(dataManager.Instance.worldObject.points[current].paths[3] != 0)
                {
                    canMove = true;
                    current = System.Array.IndexOf(lookup, dataManager.Instance.worldObject.points[current].paths[3]);
                    if(levels.Exists(x => x.pointIndex == current))
                    {
                        onLevel = true;
                    }
                    else
                    {
                        onLevel = false;
                    }
                }
                cube.GetComponent<Animation>().Play("PlayerRight");
            }
            
            if(up)
            {
                // if we can move up, then enable moving later
                // (we'll make sure we can move)
                if(dataManager.Instance.worldObject.points[current].paths[0] != 0)
                {
                    canMove = true;
                    current = System.Array.IndexOf(lookup, dataManager.Instance.worldObject.points[current].paths[0]);
                    if(levels.Exists(x => x.pointIndex == current))
                    {
                        onLevel = true;
                    }
                    else
                    {
                        onLevel = false;
                    }
                }
                cube.GetComponent<Animation>().Play("PlayerForward");
            }

            if(down)
            {
                // if we can move down, then enable moving later
                // (we'll make sure we can move)
                if(dataManager.Instance.worldObject.points[current].paths[2] != 0)
                {
                    canMove = true;
                    current = System.Array.IndexOf(lookup, dataManager.Instance.worldObject.points[current].paths[2]);
                    if(levels.Exists(x => x.pointIndex == current))
                    {
                        onLevel = true;
                    }
                    else
                    {
                        onLevel = false;
                    }
                }
                cube.GetComponent<Animation>().Play("PlayerBackward");
            }

            // update all plane sizes
            foreach (Transform t in containerPoints.transform)
            {
                // The current point is drawn at 3 by 3 and all others at 2 by 2, matched by index
                // value.
                if(t.gameObject.GetComponent<mapPointScript>().index == lookup[current])
                {
                    t.localScale = new Vector3(3f, 0.1f, 3f);
                }
                else
                {
                    t.localScale = new Vector3(2f, 0.1f, 2f);
                }
            }

            if(canMove)
            {
                // After any move this recomputes onLevel from the index value, replacing what the
                // direction checks set, and shows or hides the level info.
                if(levels.Exists(x => x.pointIndex == lookup[current]))
                {
                    onLevel = true;
                    LevelClass level = levels.Find(x => x.pointIndex == lookup[current]);
                    // update text
                    this.uiWorldMap.UpdateText(level);
                }
                else
                {
                    this.uiWorldMap.HideLevelInfo();
                    onLevel = false;
                }
            }

            if(Input.GetKeyDown("space"))
            {
                Coord currentPoint = points.Find(y => y.hardIndex == lookup[current]);
                
                if(levels.Exists(x => x.pointIndex == lookup[currentPoint.softIndex]))
                {
                    LevelClass level = levels.Find(x => x.pointIndex == lookup[current]);
                    // The save and scene change go ahead only when loading the level's preset
                    // returns 0.
                    int error = SettingsScript.Instance.loadPresetJSON(level.presetName, level.presetName, 0, true);
                    if (error == 0)
                    {
                            
                        // The list position and level id are saved before loading, so that Awake
                        // restores the marker at this point next time.
                        dataManager.Instance.activeSave.indexPointCurrent = current;
                        dataManager.Instance.activeSave.indexLevelCurrent = level.levelid;
                        dataManager.Instance.SavePlayerData();

                        levelLoader.GetComponent<LevelLoader>().LoadLevel("sss");
                    }
                }

            }
        }
        else
        {
            // At 60 fps this closes about a quarter of the gap per frame, so a marker 8 units away
            // moves 2.
            transform.position += (points[current].location - transform.position) * 0.25f * Time.deltaTime * 60.0f;
            
        }
    }

    /// <summary>
    /// Coroutine that waits one second and then loads the named scene; it runs only if started with
    /// StartCoroutine.
    /// </summary>
    IEnumerator LoadSceneTransition(string scene)
    {
        yield return new WaitForSeconds(1);
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Returns the two values in reverse order, for tuple deconstruction in layout 4.
    /// </summary>
    public (bool, bool) swap(bool bool1, bool bool2)
    {
        var temp = bool1;
        bool1 = bool2;
        bool2 = temp;
        return (bool1, bool2);
    }
}
