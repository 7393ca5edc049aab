using UnityEngine;

public class playerProjectileScript : MonoBehaviour
{
    public SphereCollider sphereCol;
    public Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        sphereCol = gameObject.AddComponent<SphereCollider>();
        rb = gameObject.GetComponent<Rigidbody>();
        rb.freezeRotation = true;
        // Tripling the mass also cuts the acceleration from the one-off upward force to a third.
        rb.mass = rb.mass * 3f;
        rb.AddForce(transform.up * 100f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
