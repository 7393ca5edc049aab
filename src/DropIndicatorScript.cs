/*
 * Shows two cylinders that grow toward endScale while a boulder falls, and removes the whole
 * indicator once the boulder reaches y ≤ 0.
 */
using UnityEngine;
using TMPro;

public class DropIndicatorScript : MonoBehaviour
{

    public GameObject cylinderZ;
    public GameObject cylinderX;
    public float endScale = 5f;
    public GameObject boulder;
    public float startScale;
    public float intervalTime;

    // Start is called before the first frame update
    void Start()
    {
        // Start replaces whatever endScale the inspector held.
        endScale = 5f;
        float width = .5f;
        float height = 3f;
        cylinderX.transform.localScale = new Vector3(width, 0, height);
        cylinderZ.transform.localScale = new Vector3(width, 0, height);

    }

    // Update is called once per frame
    void Update()
    {
        // Each frame the height grows by the remaining gap times deltaTime, so it eases toward 5
        // without overshooting. At 60 fps from 0, the first step is 5/60, about 0.083.
        cylinderX.transform.localScale = cylinderX.transform.localScale + new Vector3(0, (endScale - cylinderX.transform.localScale.y) * Time.deltaTime, 0);
        cylinderZ.transform.localScale = cylinderZ.transform.localScale + new Vector3(0, (endScale - cylinderZ.transform.localScale.y) * Time.deltaTime, 0);

        if (boulder.transform.position.y <= 0)
        {
            Destroy(gameObject);
        }
    }
}
