/*
 * Reads the terminal text and clears the input. It splits the text into semicolon-separated
 * commands and each command into non-empty space-separated words, logging the text and each
 * command.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class menuInputTerminalController : MonoBehaviour
{
    public GameObject terminalInputField;
    public GameObject MainMenu;

    public void submitTerminal()
    {
        string output = terminalInputField.GetComponent<TextMeshProUGUI>().text;
        GetComponent<TMP_InputField>().text = "";
        Debug.Log(output);

        // split up the terminal into commands
        string[] terminalCommands = output.Replace('\n',' ').Replace('\r',' ').Split(';');
        // Newlines and carriage returns become spaces before the split on semicolons, so a command
        // may span lines.
        foreach(string command in terminalCommands)
        {
            // split by whitespace
            string[] tcommand = command.Split(' ');
            List<string> filt = new List<string>();
            foreach (var item in tcommand)
            {
                // Skipping empty pieces drops repeated spaces, so " go  north" gives go and north.
                if (!string.IsNullOrEmpty(item))
                {
                    filt.Add(item);
                }
            }
            tcommand = filt.ToArray();
            Debug.LogFormat("command: {0}", command);
        }

        GetComponent<TMP_InputField>().text = "";
    }
}
