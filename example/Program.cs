// The host's part that the Unity player did: it loads the first scene, then runs one frame of
// 1/60 s for each line of standard input (keys held, mouse axes, waits, typed text, UI clicks).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

public static class Program
{
    const float FrameTime = 1f / 60f;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "save");
        string line;
        while ((line = Console.ReadLine()) != null) Line(line);
    }

    /// <summary>Starts the game afresh with its saves in this folder.</summary>
    public static void Start(string saveDir)
    {
        Directory.CreateDirectory(saveDir);
        Host.Reset();
        Application.persistentDataPath = Path.GetFullPath(saveDir);
        Scenes.Register();
        Host.LoadScene(0);
    }

    /// <summary>Carries out one line of input.</summary>
    public static void Line(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var keys = new List<KeyCode>();
        var axes = new Dictionary<string, float>();
        switch (words.FirstOrDefault())
        {
            case "wait":
                for (int i = 0; i < int.Parse(words[1]); i++) Frame(keys, axes);
                return;
            case "type":
                Host.Objects().First(g => g.name == words[1]).GetComponent<TMP_Text>().text = string.Join(" ", words.Skip(2));
                break;
            case "click":
                Click(words[1], words.Length > 2 ? string.Join(" ", words.Skip(2)) : null);
                break;
            case "show":
                foreach (TMP_Text text in Host.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<TMP_Text>()).Where(t => t != null))
                    Console.WriteLine($"{text.name}: {text.text}");
                break;
            default:
                foreach (string word in words)
                {
                    string[] pair = word.Split('=');
                    if (pair.Length == 2) axes[pair[0].Replace("Mouse", "Mouse ")] = float.Parse(pair[1], CultureInfo.InvariantCulture);
                    else if (Enum.TryParse(word, true, out KeyCode key)) keys.Add(key);
                    else Console.WriteLine("Unknown key: " + word);
                }
                break;
        }
        Frame(keys, axes);
    }

    static void Frame(List<KeyCode> keys, Dictionary<string, float> axes)
    {
        Host.SetInput(keys, axes);
        Host.Frame(FrameTime);
    }

    // A UI button, input field or slider wired to a public method in the Inspector: the first
    // component, in the order the scene builds them, that has it.
    static void Click(string method, string arg)
    {
        foreach (MonoBehaviour target in Host.Objects().SelectMany(g => g.GetComponents<MonoBehaviour>()))
        {
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.DeclaringType.Assembly != typeof(MonoBehaviour).Assembly && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Console.WriteLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message}"); }
            return;
        }
        Console.WriteLine("No component has " + method);
    }
}
