/*
 * Runs the preset menu. Every frame it frees the cursor, and the arrow keys cycle a page number
 * through 0..maxPage with wraparound. loadPreset maps a trimmed name to one of the preset
 * TextAssets and updates the label. loadPresetFile scans a file line by line, tracking brace
 * depth, and at top level loads the default file again when it meets a "dependent" key.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
{

    public TextAsset filePresetDefault;
    public TextAsset filePreset1;
    public TextAsset filePreset2;
    public TextAsset filePreset3;
    public TextAsset filePreset4;
    public TextMeshProUGUI textPresetContents;
    public int page;
    public int maxPage;
    public int itemsPerPage;
    public TextMeshProUGUI textCurrentPresetLabel;


    // Start is called before the first frame update
    void Start()
    {
        page = 0;
        maxPage = 3;
        itemsPerPage = 15;
        textCurrentPresetLabel.text = "Current Preset: Default";
        loadPresetFile(filePresetDefault, true);
    }

    // Update is called once per frame
    void Update()
    {

        //always enable cursor when presets menu opens
        Cursor.visible = true;
        // This runs every frame, so a cursor lock set by any other script is undone here.
        Cursor.lockState = CursorLockMode.None;

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            // The page wraps around, so Left from 0 goes to 3 and Right from 3 returns to 0.
            page -= 1;
            if (page < 0)
            {
                page = maxPage;
            }
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            page += 1;
            if (page > maxPage)
            {
                page = 0;
            }
        }

    }

    public void PlayGame()
    {
        // The game scene is assumed to be the next one in the build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void loadPreset(string preset)
    {
        Debug.LogFormat("load preset: {0}", preset);
        Debug.Log(preset);
        // The last character is dropped before matching, so "preset1x" matches "preset1". An empty
        // string makes Remove throw.
        preset = preset.Remove(preset.Length - 1, 1);
        switch (preset)
        {
            case "default":
                loadPresetFile(filePresetDefault, true);
                textCurrentPresetLabel.text = "Current Preset: Default";
                break;

            case "preset1":
                loadPresetFile(filePreset1, true);
                textCurrentPresetLabel.text = "Current Preset: 1";
                break;
            case "preset2":
                loadPresetFile(filePreset2, true);
                textCurrentPresetLabel.text = "Current Preset: 2";
                break;
            case "preset3":
                loadPresetFile(filePreset3, true);
                textCurrentPresetLabel.text = "Current Preset: 3";
                break;
            case "preset4":
                loadPresetFile(filePreset4, true);
                textCurrentPresetLabel.text = "Current Preset: 4";
                break;
            default:
                Debug.Log("no match");
                break;
        }
    }

    public void loadPresetFile(TextAsset file, bool clear)
    {
        Debug.Log("loading preset");

        //split file by lines
        string[] lines = (file.text).Split("\n"[0]);

        // At the end of the file, if dependentpreset has been read, load in dependency preset recursively

        int bracketDepthCounter = 0; //0 = outside any json object, 1 = inside

        for (int i = 0; i < lines.Length; i++)
        {
            // Empty lines are skipped before indexing their first character.
            if (lines[i].Length == 0)
            {
                continue;
            }

            // Only the first comma-separated field is compared as a key. A line ending is not
            // trimmed, so a key followed only by "\r" would not match.
            string[] x = (lines[i]).Split(","[0]);

            // Only the first character is checked, so nested braces each add one level of depth.
            if (lines[i][0] == '{')
            {
                bracketDepthCounter += 1;
                continue;
            }

            if (lines[i][0] == '}')
            {
                bracketDepthCounter += -1;
                continue;
            }

            // Only top-level keys are examined.
            if (bracketDepthCounter == 0)
            {
                if (x[0] == "name")
                {
                    continue;
                }

                if (x[0] == "dependent")
                {
                    Debug.Log("match dependent");
                    // The default file must not contain a top-level "dependent" line of its own,
                    // or this recursion never ends.
                    loadPresetFile(filePresetDefault, false);
                    continue;

                }
            }


        }

    }
}
