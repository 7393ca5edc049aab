/*
 * Acts as a trigger sensor that reports hit while it overlaps at least one object tagged
 * Crushable. It keeps its starting rotation and its offset from the parent, so it doesn't turn
 * with the player.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSensorScript : MonoBehaviour
{
    public bool hit;
    Quaternion iniRot;
    Vector3 iniPos;
    // Start is called before the first frame update
    void Start()
    {
        iniRot = transform.rotation;
        iniPos = transform.localPosition;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        transform.rotation = iniRot;
        // The starting local position is added as a world offset, so the parent's rotation has no
        // effect on where the sensor sits.
        transform.position = transform.parent.position + iniPos;
        
    }
    List<GameObject> currentCollisions = new List<GameObject>();

    void OnTriggerEnter(Collider col){
        if (col.gameObject.tag == "Crushable"){
            currentCollisions.Add(col.gameObject);
            // A list is kept instead of a single flag so hit stays true until the last overlapping
            // object leaves.
            hit = currentCollisions.Count > 0;
        }
    }
    void OnTriggerExit(Collider col){
        if (col.gameObject.tag == "Crushable"){
            currentCollisions.Remove(col.gameObject);
            hit = currentCollisions.Count > 0;
        }
    }
}
