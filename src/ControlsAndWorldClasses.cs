/*
 * Plain data shapes that JsonUtility fills from the controls and world JSON. ControlsClassRaw
 * keeps key names as text, which dataManager.UpdateControls maps to KeyCode values. WorldClass
 * groups levels, camera field-of-view points and map points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Key controls JSON classes
[System.Serializable]
public class ControlsClassRaw
{
    /// <summary>
    /// Each value must be a key of dataManager.keyCodes, such as "W", "Space" or "NumPad4", or
    /// UpdateControls throws.
    /// </summary>
    public string keyUp;
    public string keyDown;
    public string keyLeft;
    public string keyRight;
    public string keyJump;
    public string keyOptionsMenu;
    public string keyEscapeButton;
    public string keyButton1;
    public string keyButton2;
    public string keyButton3;
    public string keyButton4;

}

public class ControlsClass
{
    public KeyCode keyUp;
    public KeyCode keyDown;
    public KeyCode keyLeft;
    public KeyCode keyRight;
    public KeyCode keyJump;
    public KeyCode keyOptionsMenu;
    public KeyCode keyEscapeButton;
    public KeyCode keyButton1;
    public KeyCode keyButton2;
    public KeyCode keyButton3;
    public KeyCode keyButton4;
}

// INPUT FORM
[System.Serializable]
public class WorldClass
{           
    public string worldName;

    public List<LevelClass> levels;

    public List<CamPointClass> camDistPoints;

    public List<PointClass> points;
}

////// LEVEL WORLD PATH

[System.Serializable]
public class LevelClass
{
    public int levelid;
    public int pointIndex;
    public int presetIndex;            // INDEX OF JSON PRESET

    public string presetName;
    public string displayName;
    public string description;
    public string type;
}

////// CAMERA TARGET PATH

// Represents the point of the camera into each other
[System.Serializable]
public class CamPointClass
{
    /// <summary>
    /// cameraWorldMap matches this against each map point's index, and the fov of the matched point
    /// nearest the player becomes the camera's target field of view.
    /// </summary>
    public int index;
    public int fov;

}
//// MAP PATH

// WORLD POINTS
[System.Serializable]
public class PointClass
{
    /// <summary>
    /// dataManager.LoadGameData shifts this by a fixed offset after parsing.
    /// </summary>
    public Vector3 location;
    public int index;
    public int[] paths;
}
