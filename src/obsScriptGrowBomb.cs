/*
 * Runs a bomb that falls under physics and shows a shrinking, orbiting marker, then spreads into a
 * wide flat disc before swelling and rising away. Start adds a sphere collider and a Rigidbody.
 * Update swaps these for a convex trigger mesh collider once the fall stops below height 5, then
 * steps through the mode phases as currentDelay runs out. OnTriggerEnter ends the run only in the
 * flat phase, and only after that mesh collider exists.
 */
using UnityEngine;

public class obsScriptGrowBomb : MonoBehaviour
{
    public SpawnableObject classInfo;
    public float delay1;
    public float delay2;
    public float delay3;
    public float currentDelay;
    public float growTarget;
    public float growScale;
    public int mode;
    public float upwardSpeed;
    public SphereCollider sphereCol;
    public Rigidbody rb;
    public MeshCollider meshCol;

    public GameObject smallSphere;

    public int counterOffset;

    public void pullVars()
    {
        delay1 = classInfo.vars.f.Find(x => x.label == "delay1").value;
        delay2 = classInfo.vars.f.Find(x => x.label == "delay2").value;
        delay3 = classInfo.vars.f.Find(x => x.label == "delay3").value;
        growTarget = classInfo.vars.f.Find(x => x.label == "maxSize").value;
        growScale = classInfo.vars.f.Find(x => x.label == "growScale").value;
    }

    // Start is called before the first frame update
    void Start()
    {
        pullVars();
        currentDelay = delay1;
        sphereCol = gameObject.AddComponent<SphereCollider>();
        rb = gameObject.AddComponent<Rigidbody>();
        rb.freezeRotation = true;
        // Random phase for the marker's orbit so bombs spawned together do not move in step; the
        // int overload gives 0 to 299.
        counterOffset = Random.Range(0, 300);
    }

    // Update is called once per frame
    void Update()
    {
        currentDelay -= Time.deltaTime;
        if (transform.position.y < -0.5f)
        {
            Destroy(gameObject);
        }
        // Counts as landed once the Rigidbody is no longer moving down faster than 0.01 while
        // below 5. The mesh collider must be convex to act as a trigger.
        if (transform.GetComponent<Rigidbody>() != null && transform.GetComponent<Rigidbody>().velocity.y >= -0.01f && transform.position.y < 5) //destroy physics goodies
        {
            Debug.Log("hit ground");
            Destroy(sphereCol);
            Destroy(transform.GetComponent<Rigidbody>());
            meshCol = gameObject.AddComponent<MeshCollider>();
            meshCol.convex = true;
            meshCol.isTrigger = true;
        }
        switch (mode)
        {
            case 0:
                //show smallspehre
                float startSize = 3.5f * (currentDelay/delay1);
                // The marker's orbit radius shrinks from 3.5 to 0 as delay1 runs out, reaching
                // 1.75 halfway. The three sine rates trace a looping path, and Abs keeps the
                // marker above the bomb's centre.
                smallSphere.transform.localPosition = new Vector3(startSize * Mathf.Sin((currentDelay + counterOffset) * 3), Mathf.Abs(startSize * Mathf.Sin((currentDelay + counterOffset) * 6)), startSize * Mathf.Sin((currentDelay + counterOffset) * 9));
                break;
            case 1: //delay2 after doing nothing, grow
                // Eases toward a flat shape growTarget wide and 0.3 × growTarget tall, closing the
                // fraction growScale of the gap per second. upwardSpeed is held at 0 so the rise
                // in phase 2 starts from rest.
                transform.localScale += new Vector3((growTarget - transform.localScale.x) * growScale, (growTarget * 0.3f - transform.localScale.y) * growScale, (growTarget * 1 - transform.localScale.z) * growScale) * Time.deltaTime;
                upwardSpeed = 0f;
                break;
            case 2: //delay3 after growing, rise
                transform.localScale += new Vector3((growTarget - transform.localScale.x) * growScale, (growTarget * 1f - transform.localScale.y) * growScale, (growTarget * 1 - transform.localScale.z) * growScale) * Time.deltaTime;
                transform.position += new Vector3(0, upwardSpeed, 0) * Time.deltaTime;
                // Speed rises by 0.4 per 60 fps frame, scaled by deltaTime so the climb is the same
                // at any frame rate; the bomb is removed at height 30.
                upwardSpeed += 0.4f * Time.deltaTime * 60;
                if(transform.position.y >= 30)
                {
                    Destroy(gameObject);
                }
                break;
        }
        // No step follows phase 2: the countdown keeps running, but the bomb leaves only by
        // reaching height 30 or dropping below -0.5.
        if (currentDelay <= 0)
        {
            if (mode == 0)
            {
                
                // Removing the Rigidbody stops any further fall once the marker phase ends.
                Destroy(transform.GetComponent<Rigidbody>());
                currentDelay = delay2;
                mode = 1;
            }
            else if (mode == 1)    
            {
                currentDelay = delay3;
                mode = 2;
            }
        }
    }
    public void OnTriggerEnter(Collider col)
    {
        if (col.name == "Player")
        {
            if(meshCol != null && mode == 1) //if we have spawned the mesh collider and we are in the middle stage, then we can kill
            {
                Debug.Log("GROW BOMB COLLIDE");
                GameObject.Find("/Player").GetComponent<PlayerController>().playerLost();
            }
        }
    }
}
