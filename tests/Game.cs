using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Drives the game as the example does: its scenes and prefabs, frames of 1/60 s, input lines.
static class Game
{
    public static string Save;

    /// <summary>A fresh start on a new save folder, one frame run.</summary>
    public static void Start(int seed = 1)
    {
        Save = Directory.CreateTempSubdirectory("arena-").FullName;
        Restart(seed);
    }

    public static void Restart(int seed = 1)
    {
        Program.Start(Save);
        UnityEngine.Random.InitState(seed);
        Wait(1);
    }

    /// <summary>Opens the arena on this preset as the level select does, and lands the player.</summary>
    public static void Arena(string preset, int wave = 0, System.Action beforeLoad = null)
    {
        Start();
        Assert.Equal(0, SettingsScript.Instance.loadPresetJSON(preset, preset, wave, true));
        dataManager.Instance.activeSave.indexLevelCurrent = 1;
        beforeLoad?.Invoke();
        Host.LoadScene(2);
        Wait(60);
    }

    public static void Line(string line) => Program.Line(line);
    public static void Wait(int frames) => Program.Line("wait " + frames);
    public static int Scene => SceneManager.GetActiveScene().buildIndex;
    public static GameObject Obj(string name) => Host.Objects().FirstOrDefault(g => g.name == name);
    public static T Get<T>(string name) => Obj(name).GetComponent<T>();
    public static string Text(string name) => Get<TMP_Text>(name).text;
    public static PlayerController Player => Get<PlayerController>("Player");
    public static bool Lost => Time.timeScale == 0;

    /// <summary>Moves the player as its teleport does; a hovering player's script is off.</summary>
    public static void Put(float x, float y, float z, bool hover = false)
    {
        var cc = Player.GetComponent<CharacterController>();
        cc.enabled = false;
        Player.transform.position = new Vector3(x, y, z);
        cc.enabled = true;
        Player.enabled = !hover;
    }

    /// <summary>Runs frames until the condition holds; fails after the limit.</summary>
    public static void Until(System.Func<bool> condition, int limit = 1200)
    {
        for (int i = 0; i < limit && !condition(); i++) Wait(1);
        Assert.True(condition());
    }
}
