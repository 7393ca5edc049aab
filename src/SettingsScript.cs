using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

// saving and loading game data
[System.Serializable]
public class SaveDataClass
{
    public int runCount;
    public int indexPointCurrent;
    public int indexLevelCurrent;
    public int versionNumber;
    public string status;

    public List<SaveDataLevelElement> levelProgress;
}


[System.Serializable]
public class SaveDataLevelElement
{
    public int levelid;
    public float personalBest;
    public int numRuns;
}

// For changing on runtime
public class SettingsScript : MonoBehaviour
{
    // static instance for access throughout the game lifetime
    public static SettingsScript Instance { get; private set; }

    // Current Preset object
    public PresetClass currPreset;

    public int currentWave;


    // Reset the current preset
    public void clearVariables()
    {
        // This replaces the singleton's preset, not necessarily this component's, when called on a
        // duplicate.
        Instance.currPreset = new PresetClass();
    }

    private void Awake()
    {
        // if the singleton hasn't been initialized yet
        if (Instance == null)
        {
            // Only the first instance survives; later copies destroy their own GameObject so scene
            // reloads never create a second settings holder.
            Instance = this; //Avoid doing anything else
            defaultSpawnObjects = new Dictionary<string, SpawnableObject>();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // The duplicate still runs the line below and gets its own preset before it is
            // destroyed, which leaves the live Instance untouched.
            Destroy(this.gameObject);
        }

        currPreset = new PresetClass();
    }

    public void loadPresetJSONString(string json, bool clear)
    {

    }

    // Get Var from either Float array, String Array, or Bool Array in currV
    public dynamic GetVar(string varType, string varName)
    {
        object result;

        // "f", "s" and "b" pick the float, string or bool list; a missing label makes Find return
        // null, so reading .value throws rather than falling through.
        if (varType == "f")
        {
            result = currPreset.vars.f.Find(x => x.label == varName).value;
        }
        else if (varType == "s")
        {
            result = currPreset.vars.s.Find(x => x.label == varName).value;

        }
        else if (varType == "b")
        {
            result = currPreset.vars.b.Find(x => x.label == varName).value;
        }
        else
        {
            // error
            result = -1;
        }

        return result;
    }

    // Get enemies from current round
    public List<SpawnableObject> GetWaveObjects()
    {
        // currentWave must be in range of waves; an empty wave list throws here.
        return currPreset.waves[currentWave].waveObjects;
    }

    public ScoreTargetClass GetScoreTarget()
    {
        return currPreset.waves[currentWave].scoreTarget;
    }

    public void NextWave()
    {
        currentWave++;

        // Waves loop: with 3 waves the index runs 0, 1, 2, 0.
        if(currentWave >= currPreset.waves.Count)
        {
            currentWave = 0;
        }
    }

    public void loadDefaultJSON(string groupName, string presetName, List<SpawnableObject> objectsList)
    {
        // groupName: the name of the group that serves as a path to where the JSON files are located
        // presetName: the name of the Preset that exists in the group

        // Debug Log the loading preset
        Debug.LogFormat("Loading default: `{0}.{1}`", groupName, presetName);


        // if preset does not exist then exit the function
        if (!dataManager.Instance.presetObject.presets.Exists(x => x.name == presetName))
        {
            Debug.LogWarning("Default Preset NOT found!");
            return;
        }


        PresetClass presetValues = dataManager.Instance.presetObject.presets.Find(x => x.name == presetName);

        print(presetValues.name);

        // transfer var values from preset's custom values
        currPreset.vars = presetValues.vars.Copy();

        // Add the objects without removing the level's objects
        for (int i = 0; i <= objectsList.Count -1; i++)
        {
            // add if spawnable has the same type

            Debug.Log(objectsList[i].name);
            Debug.Log(objectsList.Count);


            // The first listed object with no matching type in the default preset ends the whole
            // merge, so later objects are skipped, not just this one.
            if(!presetValues.objectsList.Exists(x => x.type == objectsList[i].type))
            {
                Debug.Log("false find break");
                return;
            }

            Debug.Log(presetValues.objectsList.Exists(x => x.type == objectsList[i].type));

            // The default entry is copied so edits to the level's object never reach the shared
            // default preset.
            SpawnableObject s = (presetValues.objectsList.Find(x => x.type == objectsList[i].type)).Copy();

            // Keeps the level's own name so waves can look the object up by name later.
            s.name = objectsList[i].name;

            currPreset.objectsList.Add(s);

        }
    }

    public int loadPresetJSON(string groupName, string presetName, int wave, bool clear)
    {
        // The preset is reset before the existence check, so a missing preset still leaves an
        // empty one behind.
        Instance.currPreset = new PresetClass();

        // groupName: the name of the group that serves as a path to where the JSON files are located
        // presetName: the name of the Preset that exists in the group
        // wave: at which wave of the preset do we start the session from

        currentWave = wave;

        // Debug Log the loading preset
        Debug.LogFormat("Loading preset: `{0}.{1}` at wave {2} (clear: {3})",groupName, presetName, wave, clear);


        // if preset does not exist then exit the function
        if (!dataManager.Instance.presetObject.presets.Exists(x => x.name == presetName))
        {
            Debug.LogWarning("Preset NOT found!");
            return -1;
        }


        PresetClass presetValues = dataManager.Instance.presetObject.presets.Find(x => x.name == presetName);

        Debug.LogFormat("Preset data found `{0}`", presetValues.name);

        if (presetValues.dependent != "none")
        {
            // Runs before the level's own values so that the level's vars and objects overwrite
            // the defaults below.
            loadDefaultJSON(dataManager.Instance.presetObject.presetGroupName, "default", presetValues.objectsList);
        }


        // transfer var values from preset's custom values
        currPreset.name = presetValues.name;
        currPreset.dependent = presetValues.dependent;

        UpdateCheckVars(currPreset.vars, presetValues.vars);
        for (int i = 0; i < currPreset.objectsList.Count; i++)
        {
            // Pairs objects by position: the i-th loaded object takes vars from the i-th object of
            // the level preset, so both lists must be in the same order and the level list at
            // least as long.
            UpdateCheckVars(currPreset.objectsList[i].vars, presetValues.objectsList[i].vars);
        }

        // Copy waves
        currPreset.waves = presetValues.CopyWaves();

        // All waves have their var values updated with their spawnable objects for the current level
        for (int i = 0; i < currPreset.waves.Count;i++)
        {
            //update each loaded objects with new var
            for (int j = 0; j < currPreset.waves[i].waveObjects.Count; j++)
            {
                // update objects types
                currPreset.waves[i].waveObjects[j].type =
                    currPreset.objectsList.Find(x => x.name == currPreset.waves[i].waveObjects[j].name).type;

                // Each wave object takes the type and vars of the level object with the same name;
                // a name with no match makes Find return null and throws.
                UpdateCheckVars(currPreset.waves[i].waveObjects[j].vars,
                    currPreset.objectsList.Find(x => x.name == currPreset.waves[i].waveObjects[j].name).vars);
            }
        }

        return 0;
    }

    /// <summary>
    /// Merges update into target by label: a label present in both is replaced by a copy of the
    /// update, any other is added, and labels only in target stay.
    /// </summary>
    public void UpdateCheckVars(VarsClass target, VarsClass update)
    {
        int updateCount = 0;
        int addCount = 0;

        foreach (var floatElem in update.f.ToList())
        {
            if (target.f.Exists(x => x.label == floatElem.label)){
                // Replacing moves the element to the end of the list, so order does not track the
                // update list.
                target.f.Remove(target.f.Find(x => x.label == floatElem.label));
                target.f.Add(floatElem.Copy());
                updateCount++;

            }
            else
            {
                target.f.Add(floatElem.Copy());
                addCount++;
            }
        }
        foreach (var stringElem in update.s.ToList())
        {
            if (target.s.Exists(x => x.label == stringElem.label))
            {
                StringElement y = target.s.Find(x => x.label == stringElem.label);
                target.s.Remove(y);
                target.s.Add(stringElem.Copy());
                updateCount++;

            }
            else
            {
                target.s.Add(stringElem.Copy());
                addCount++;
            }
        }

        foreach (var boolElem in update.b.ToList())
        {
            if (target.b.Exists(x => x.label == boolElem.label)){
                BoolElement y = target.b.Find(x => x.label == boolElem.label);
                target.b.Remove(y);
                target.b.Add(boolElem.Copy());
                updateCount++;

            }
            else
            {
                target.b.Add(boolElem.Copy());
                addCount++;
            }
        }

        Debug.LogFormat("Var Update check complete: {0} updates, {1} adds", updateCount, addCount);

    }

    public dynamic GetCalculation(string calculation)
    {
        if (calculation == "worldSize")
        {
            // return ground model size if level type is models
            if (currPreset.vars.s.Find(x => x.label == "groundMode").value == "tiles")
            {
                // Tile mode: world size is tileSize times numberOfTiles, e.g. 4 x 25 = 100.
                return currPreset.vars.f.Find(x => x.label == "tileSize").value
                        * currPreset.vars.f.Find(x => x.label == "numberOfTiles").value;
            }
            else
            {
                // Any groundMode other than "tiles" uses the single model size.
                return currPreset.vars.f.Find(x => x.label == "groundModelSize").value;
            }
        }

        // fallback for if no calc is found
        return currPreset.vars.f.Find(x => x.label == "tileSize").value
                * currPreset.vars.f.Find(x => x.label == "numberOfTiles").value;
    }

    public Dictionary <string, SpawnableObject> defaultSpawnObjects;

    // Load the defaults
    public void LoadDefaults()
    {
        defaultSpawnObjects.Clear();
        // The first preset in the group is taken as the defaults; a repeated object name throws on
        // Add.
        foreach (SpawnableObject spawnableObject in dataManager.Instance.presetObject.presets[0].objectsList)
        {
            defaultSpawnObjects.Add(spawnableObject.name, spawnableObject);
        }
    }

    public void LoadControls()
    {

    }
}
