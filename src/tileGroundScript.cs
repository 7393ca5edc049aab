/*
 * Drives one ground tile that may score when first touched and may fall away and come back. It
 * reads the score mode and tile timings from the current preset once in Start. The script sits on
 * a child of the tile: it switches the parent's collider, renderer and material, and scores
 * through the grandparent's GroundController. The status field moves from 0 (idle) to 1 (counting
 * down to drop) to 2 (gone, counting down to return) and back to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class tileGroundScript : MonoBehaviour
{
    public Material defaultMaterial;
    public Material secondMaterial;
    public GameObject delayIndicator;
    public string scoreMode;
    public float tileSize;

    public float delayBeforeDrop;
    public float delayDropTime;
    public bool fallingTiles;

    public float currentDelay;
    /// <summary>
    /// Float holding the tile state; it is only ever set to 0, 1 or 2, so the equality checks hold.
    /// </summary>
    public float status;

    public ParticleSystem ps;

    public GameObject scoreController;

    public bool playerTouched;
    private bool psPlayed;

    public void pullVars()
    {
        scoreMode = SettingsScript.Instance.GetScoreTarget().mode;
        tileSize = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "tileSize").value;
        delayBeforeDrop = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "tileFallDelay").value;
        delayDropTime = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "tileSpawnDelay").value;
        fallingTiles = SettingsScript.Instance.currPreset.vars.b.Find(x => x.label == "enableFallingTiles").value;
    }
    
    void Start()
    {
        playerTouched = false;
        pullVars();

        delayIndicator.transform.localScale = new Vector3(0f, 0.1f, 0f);
    }

    void Update()
    {
        if (fallingTiles)
        {
        // Status 1 is entered by the player's touch and runs only while falling tiles are on.
        if (status == 1)
        {
            currentDelay -= Time.deltaTime;
            // The indicator grows from 0 to 1 as the drop nears: delayBeforeDrop 2 with 0.5 left
            // gives 0.75.
            float delayIndicatorScale = 1f - (currentDelay / delayBeforeDrop) * 1f;
            delayIndicatorScale = Mathf.Clamp(delayIndicatorScale, 0f, 1f);

            delayIndicator.transform.localScale = new Vector3(delayIndicatorScale, 0.1f, delayIndicatorScale);

            // psPlayed makes the particles start once per drop, in the final 0.1 seconds.
            if (currentDelay <= 0.1f && !psPlayed)
            {
                psPlayed = true;
                ps.Play();
            }

            if (currentDelay <= 0f)
            {
                ShutdownTile();
            }
        }
        // In the "tile" score mode a dropped tile never returns here; only ResetPlayerTouch
        // restores it.
        if (status == 2 && scoreMode != "tile")
        {
            currentDelay -= Time.deltaTime;
            float delayIndicatorScale = 1f - (currentDelay / delayDropTime) * 1f;
            delayIndicator.transform.localScale = new Vector3(delayIndicatorScale, 0.1f, delayIndicatorScale);
            delayIndicator.transform.localPosition = new Vector3(0f, -1f, 0f);


            if (currentDelay <= 0f)
            {
                Debug.Log("Timer tile reset");
                delayIndicator.transform.localScale = new Vector3(0f, 0.1f, 0f);
                delayIndicator.transform.localPosition = new Vector3(0f, 0.48f, 0f);

                status = 0;
                currentDelay = 0f;
                // The parent's collider and renderer are switched back on so the tile can be stood
                // on and seen again.
                transform.parent.GetComponent<BoxCollider>().enabled = true;
                transform.parent.GetComponent<MeshRenderer>().enabled = true;
                transform.parent.GetComponent<MeshRenderer>().sharedMaterial = defaultMaterial;
            }
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.name == "Player" )
        {
            // playerTouched limits scoring to one point per tile until ResetPlayerTouch clears it.
            if (scoreMode == "tile" && !playerTouched)
            {
                playerTouched = true;
                scoreController.GetComponent<ScoreController>().rawScore++;
                transform.parent.parent.GetComponent<GroundController>().tileIncrement();
                transform.parent.GetComponent<MeshRenderer>().sharedMaterial = secondMaterial;
            }
            // Both branches can run on the same touch; starting a drop also needs the tile to be
            // idle, so touches during the countdown or while gone are ignored.
            if (fallingTiles && status == 0)
            {
                transform.parent.GetComponent<MeshRenderer>().sharedMaterial = secondMaterial;
                status = 1;
                currentDelay = delayBeforeDrop;
                psPlayed = false;
            }
        }
    }

    IEnumerator StartDrop()
    {
        bool enable = true;
        while (enable)
        {
            yield return new WaitForSeconds(delayBeforeDrop);
        }
    }

    /// <summary>
    /// Returns the tile to idle and unscored, undoing both the touch score and any drop in
    /// progress.
    /// </summary>
    public void ResetPlayerTouch()
    {
        playerTouched = false;
        transform.parent.GetComponent<MeshRenderer>().sharedMaterial = defaultMaterial;

        delayIndicator.transform.localScale = new Vector3(0f, 0.1f, 0f);
        delayIndicator.transform.localPosition = new Vector3(0f, 0.48f, 0f);

        status = 0;
        currentDelay = 0f;
        transform.parent.GetComponent<BoxCollider>().enabled = true;
        transform.parent.GetComponent<MeshRenderer>().enabled = true;
        transform.parent.GetComponent<MeshRenderer>().sharedMaterial = defaultMaterial;
    }

    /// <summary>
    /// Hides the tile and starts the return countdown; the indicator restarts at 0 for the status 2
    /// phase.
    /// </summary>
    public void ShutdownTile()
    {
        delayIndicator.transform.localScale = new Vector3(0f, 0.1f, 0f);

        status = 2;
        currentDelay = delayDropTime;
        transform.parent.GetComponent<BoxCollider>().enabled = false;
        transform.parent.GetComponent<MeshRenderer>().enabled = false;
    }
}
