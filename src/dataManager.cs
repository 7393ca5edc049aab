/*
 * Loads and holds the game's shared data. The world, the preset group and the key controls come
 * from JSON, and the player's save comes from an XML file under Application.persistentDataPath.
 * One instance persists across scene loads, and other scripts reach it through Instance.
 * LoadGameData must run first: it parses the three JSON sources, builds controlsDict, derives the
 * save file name from presets[0]'s versionNumber, and then loads or creates the save.
 * LoadPlayerJSONFile can later replace one of the JSON objects from a user file, and
 * SavePlayerData writes activeSave back to the same path.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using TMPro;

public class dataManager : MonoBehaviour
{
    // singleton
    public static dataManager Instance { get; private set; }


    // PROGRAM VARIABLES
    public SaveDataClass activeSave; // this class is derived from playerClass.cs
    
    public LevelClass levelObject;   // this class is derived from levelClass.cs
    public PresetGroupClass presetObject;
    public WorldClass worldObject;
    public ControlsClassRaw controlsObjectRaw;
    
    /// <summary>
    /// Maps an action name such as "keyJump" to its KeyCode, and is rebuilt each time controls are
    /// loaded.
    /// </summary>
    public Dictionary<string, KeyCode> controlsDict;

    
    /// <summary>
    /// Bundled JSON, used when the matching LoadGameData argument is "default".
    /// </summary>
    public TextAsset levelsJSON;
    public TextAsset presetsJSON;
    public TextAsset controlsJSON;

    /// <summary>
    /// LoadPlayerJSONFile writes the name of the file it loaded into the matching label.
    /// </summary>
    public TextMeshProUGUI textPresetStatus;
    public TextMeshProUGUI textLevelStatus;
    public TextMeshProUGUI textControlsStatus;

    /// <summary>
    /// Full path of the XML save. It is null until LoadGameData builds it, and both LoadPlayerData
    /// and SavePlayerData rely on it.
    /// </summary>
    private string playerDataFile;


    /// <summary>
    /// Maps the names accepted in controls JSON to KeyCode values. Digits map to the top-row Alpha
    /// keys and "NumPad0" to "NumPad9" map to the keypad. Lookups are case-sensitive, so "w" finds
    /// no entry.
    /// </summary>
    public Dictionary<string, KeyCode> keyCodes;
    private void Awake()
    {
        // singleton logic
        if (Instance == null)
        {
            // The first instance becomes the singleton and survives scene loads, and any later
            // copy destroys its own GameObject.
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        // UpdateControls reads this table, so controls can only be loaded after Awake has run.
        keyCodes = new Dictionary<string, KeyCode>
        {
            { "A", KeyCode.A },
            { "B", KeyCode.B },
            { "C", KeyCode.C },
            { "D", KeyCode.D },
            { "E", KeyCode.E },
            { "F", KeyCode.F },
            { "G", KeyCode.G },
            { "H", KeyCode.H },
            { "I", KeyCode.I },
            { "J", KeyCode.J },
            { "K", KeyCode.K },
            { "L", KeyCode.L },
            { "M", KeyCode.M },
            { "N", KeyCode.N },
            { "O", KeyCode.O },
            { "P", KeyCode.P },
            { "Q", KeyCode.Q },
            { "R", KeyCode.R },
            { "S", KeyCode.S },
            { "T", KeyCode.T },
            { "U", KeyCode.U },
            { "V", KeyCode.V },
            { "W", KeyCode.W },
            { "X", KeyCode.X },
            { "Y", KeyCode.Y },
            { "Z", KeyCode.Z },
            { "0", KeyCode.Alpha0 },
            { "1", KeyCode.Alpha1 },
            { "2", KeyCode.Alpha2 },
            { "3", KeyCode.Alpha3 },
            { "4", KeyCode.Alpha4 },
            { "5", KeyCode.Alpha5 },
            { "6", KeyCode.Alpha6 },
            { "7", KeyCode.Alpha7 },
            { "8", KeyCode.Alpha8 },
            { "9", KeyCode.Alpha9 },
            { "NumPad0", KeyCode.Keypad0 },
            { "NumPad1", KeyCode.Keypad1 },
            { "NumPad2", KeyCode.Keypad2 },
            { "NumPad3", KeyCode.Keypad3 },
            { "NumPad4", KeyCode.Keypad4 },
            { "NumPad5", KeyCode.Keypad5 },
            { "NumPad6", KeyCode.Keypad6 },
            { "NumPad7", KeyCode.Keypad7 },
            { "NumPad8", KeyCode.Keypad8 },
            { "NumPad9", KeyCode.Keypad9 },
            { "Space", KeyCode.Space },
            { "Escape", KeyCode.Escape }
        };
    }


    /// <summary>
    /// For each argument, "default" selects the bundled TextAsset, and any other value is taken as
    /// the JSON text itself rather than as a path.
    /// </summary>
    public void LoadGameData(string controlsText, string worldText, string presetText)
    {
        string jsonFile = "";

        // load level data
        worldObject = new WorldClass();
        if (worldText == "default")
        {
            jsonFile = ReadFromFile(levelsJSON);
        }
        else
        {
            jsonFile = worldText;
        }
        // JSON allows no comments, so the text is stripped to plain JSON before parsing.
        jsonFile = stripComments(jsonFile);
        // The text is parsed onto a new object, so fields missing from the text keep their
        // defaults and nothing from a previous load survives.
        JsonUtility.FromJsonOverwrite(jsonFile, worldObject);

        // Every parsed point is moved by this same fixed offset, so a point stored at (0, 0, 0)
        // ends up at (-29, 0, 248).
        Vector3 tx = new Vector3(-29, 0, 248); // expected value
        foreach (PointClass point in worldObject.points)
        {
            point.location += tx;
        }

        // load preset data
        presetObject = new PresetGroupClass();
        // Presets are loaded before the save, because the save file name is built from presets[0].
        if (presetText == "default")
        {
            jsonFile = ReadFromFile(presetsJSON);
        }
        else
        {
            jsonFile = presetText;
        }
        jsonFile = stripComments(jsonFile);
        JsonUtility.FromJsonOverwrite(jsonFile, presetObject);
        // These logs index presets[1], waves[0], waveObjects[0] and objectsList[0], so the group
        // needs those entries or the call throws.
        Debug.Log(presetObject.presets[1].waves[0].waveObjects[0].name);
        Debug.Log(presetObject.presets[1].objectsList[0].name);



        // load controls data
        controlsObjectRaw = new ControlsClassRaw();
        if (controlsText == "default")
        {
            jsonFile = ReadFromFile(controlsJSON);
        }
        else
        {
            jsonFile = controlsText;
        }
        jsonFile = stripComments(jsonFile);
        // Controls text also loses any zero-width spaces, which would otherwise become part of a
        // key name and fail the keyCodes lookup.
        jsonFile = jsonFile.Trim().Replace("\n", "").Replace("\r", "").Replace("\u200B", "");
        JsonUtility.FromJsonOverwrite(jsonFile, controlsObjectRaw);
        // Throws if any key name is not in keyCodes, which stops the save from loading below.
        UpdateControls();





        // finish up
        Debug.Log("Loaded game data");
        // load save data using data from preset file
        string path = Application.persistentDataPath;
        // For example, a versionNumber of 3 gives persistentDataPath + "/3.save", and 2.5 gives
        // "/2.5.save".
        playerDataFile = path + "/" + presetObject.presets[0].vars.f.Find(x => x.label == "versionNumber").value.ToString() + ".save";
        // This needs playerDataFile, which is set on the line above.
        LoadPlayerData();
    }

    // LoadPlayerJSONFile:  This function loads a JSON file selected by the user
    // Parameters:          (string type, string fileName) - type: controls, world, or player   |    fileName: the selected file name to load
    public void LoadPlayerJSONFile(string type, string fileName)
    {
        bool verbose = true;
        if (verbose){ Debug.LogFormat("Loading player JSON file: `{0}`", fileName ); }

        // create the new name of the file
        string path = Application.persistentDataPath;
        string fullPath;
        // The check looks for ".json" anywhere in the name. So "keys" becomes "keys.json", while
        // "keys.json" and "old.json.bak" are used as given.
        if (fileName.Contains(".json"))
        {
            fullPath = path + "/" + fileName;
        }
        else
        {
            fullPath = path + "/" + fileName + ".json";
        }
        if (verbose){ Debug.LogFormat("path: `{0}`", fullPath ); }
        
        // check if file exists
        if (File.Exists(fullPath))
        {
            // load the JSON file
            string jsonFile = File.ReadAllText(fullPath);

            // check if type is controls, world, or preset
            if (type == "controls")
            {
                // Unlike LoadGameData, this parses the file text without running stripComments.
                controlsObjectRaw = new ControlsClassRaw();
                JsonUtility.FromJsonOverwrite(jsonFile, controlsObjectRaw);
                // The status label is only updated after UpdateControls succeeds.
                UpdateControls();

                if (verbose){ Debug.LogFormat("Controls File Loaded... (Move Controls: {0} {1} {2} {3})", controlsObjectRaw.keyUp, controlsObjectRaw.keyLeft, controlsObjectRaw.keyDown, controlsObjectRaw.keyRight ); }
                if (fileName.Contains(".json"))
                {
                    textControlsStatus.text = "CONTROLS DATA: " + fileName;
                }
                else
                {
                    textControlsStatus.text = "CONTROLS DATA: " + fileName + ".json";
                }
            }
            else if (type == "world")
            {
                // Points loaded here keep the coordinates from the file, without the offset that
                // LoadGameData adds.
                worldObject = new WorldClass();
                JsonUtility.FromJsonOverwrite(jsonFile, worldObject);
                
                if (verbose){ Debug.LogFormat("World File Loaded... (Name: {0}) (#Levels: {1}) (#Points: {2})", worldObject.worldName, worldObject.levels.Count, worldObject.points.Count ); }
                if (fileName.Contains(".json"))
                {
                    textLevelStatus.text = "WORLD DATA: " + fileName;
                }
                else
                {
                    textLevelStatus.text = "WORLD DATA: " + fileName + ".json";
                }
            }
            else if (type == "preset")
            {
                // Replacing the preset group leaves playerDataFile as it was, still based on the
                // versionNumber from the earlier presets.
                presetObject = new PresetGroupClass();
                JsonUtility.FromJsonOverwrite(jsonFile, presetObject);
                
                if (verbose){ Debug.LogFormat("Preset File Loaded... (Name: {0}) (#Presets: {1})", presetObject.presetGroupName, presetObject.presets.Count ); }
                
                // set text
                if (fileName.Contains(".json"))
                {
                    textPresetStatus.text = "PRESET DATA: " + fileName;
                }
                else
                {
                    textPresetStatus.text = "PRESET DATA: " + fileName + ".json";
                }
            }
        }
        else
        {
            // When the file is missing, all three data objects and their labels stay as they were.
            Debug.LogWarning("The JSON file was NOT found");
            return;
        }
    }

    // LoadPlayerData:  This function loads the player's save data
    public void LoadPlayerData()
    {
        Debug.Log("Loading player data:");
        // An existing save is read back with the same XmlSerializer type that SavePlayerData
        // writes.
        if(File.Exists(playerDataFile))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(SaveDataClass));
            using FileStream stream = new FileStream(playerDataFile, FileMode.Open);
            // If the file is not a SaveDataClass document, Deserialize throws; the using still
            // closes the stream.
            activeSave = serializer.Deserialize(stream) as SaveDataClass;
            stream.Close();
            Debug.LogFormat("\tFile found, loaded (version {0})", activeSave.versionNumber);

            // update player class
            activeSave.runCount++;
            // The increased runCount and the "loaded" status exist only in memory until
            // SavePlayerData runs.
            activeSave.status = "loaded";
        }
        else
        {
            // With no save on disk, defaults are written into activeSave and saved at once, so the
            // next run finds the file. versionNumber is presets[0]'s float cast to int, so 2.5
            // becomes 2 while the file is named 2.5.save.
            Debug.LogWarning("\tSave file NOT found");

            // new default save
            activeSave.versionNumber = (int)presetObject.presets[0].vars.f.Find(x => x.label == "versionNumber").value;
            activeSave.runCount = 0;
            activeSave.indexPointCurrent = 0;
            activeSave.status = "fresh";
            SavePlayerData();
            
            Debug.Log("\tNew save file created and loaded.");
        }
    }

    // SavePlayerData:  This function saves the player's save data
    public void SavePlayerData()
    {
        // FileMode.Create replaces any existing file at playerDataFile, so each save fully
        // overwrites the last one.
        XmlSerializer serializer = new XmlSerializer(typeof(SaveDataClass));
        FileStream stream = new FileStream(playerDataFile, FileMode.Create);
        serializer.Serialize(stream, activeSave);
        stream.Close();
        Debug.Log("Saved player data");
    }

    // Helper function to grab the text from a passed in JSON file
    private string ReadFromFile(TextAsset textAssetFile)
    {
        return textAssetFile.text;
    }
    
    // stripComments:   This will get rid of some of the comments in the JSON files since we cannot have comments in JSON files.
    public string stripComments(string input)
    {
        string output = "";
        // Splitting on all three line endings handles Windows, old Mac and Unix files alike.
        string[] lines = input.Split(new[] {"\r\n", "\r", "\n"}, System.StringSplitOptions.None);

        foreach (string line in lines)
        {
            // Everything from the first "//" to the end of the line is dropped.
            if(line.Contains("//"))
            {
                string[] newLine = line.Split(new[] { "//" }, System.StringSplitOptions.None);
                // For example, `  "keyUp": "W", // move` becomes `"keyUp": "W",`.
                output += newLine[0].Trim();
            }
            else
            {
                // Lines are joined with no separator, so the result is one long line, which JSON
                // parsing accepts.
                output += line.Trim();
            }
        }
        output = output.Trim().Replace("\n", "").Replace("\r", "");
        return output;
    }

    // UpdateControls:  This function will update the keycodes and put them in a dictionary
    public void UpdateControls()
    {
        // A new dictionary is created on each call, so bindings from earlier loads do not carry
        // over.
        controlsDict = new Dictionary<string, KeyCode>();

        // Each lookup throws KeyNotFoundException for a name missing from keyCodes, such as "w" or
        // "LeftShift". Entries already assigned before the failing lookup stay in controlsDict.
        controlsDict["keyUp"] = keyCodes[controlsObjectRaw.keyUp];
        controlsDict["keyDown"] = keyCodes[controlsObjectRaw.keyDown];
        controlsDict["keyLeft"] = keyCodes[controlsObjectRaw.keyLeft];
        controlsDict["keyRight"] = keyCodes[controlsObjectRaw.keyRight];
        controlsDict["keyJump"] = keyCodes[controlsObjectRaw.keyJump];

        controlsDict["keyOptionsMenu"] = keyCodes[controlsObjectRaw.keyOptionsMenu];
        controlsDict["keyEscapeButton"] = keyCodes[controlsObjectRaw.keyEscapeButton];

        controlsDict["keyButton1"] = keyCodes[controlsObjectRaw.keyButton1];
        controlsDict["keyButton2"] = keyCodes[controlsObjectRaw.keyButton2];
        controlsDict["keyButton3"] = keyCodes[controlsObjectRaw.keyButton3];
        controlsDict["keyButton4"] = keyCodes[controlsObjectRaw.keyButton4];
    }

}
