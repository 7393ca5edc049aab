/*
 * A trigger that ends the run when a collider named "Player" enters it, by calling playerLost on
 * the root-level Player object.
 */
using UnityEngine;

public class SpikeBombCollider : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void OnTriggerEnter(Collider col)
    {
        if (col.name == "Player")
        {
            Debug.Log("SPIKE BOMB COLLIDE");
            GameObject.Find("/Player").GetComponent<PlayerController>().playerLost();
        }
    }
}
