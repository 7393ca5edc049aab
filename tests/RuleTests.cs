/*
 * Checks single rules of SettingsScript, dataManager and obstacle scripts. Some tests call Start
 * for the full game; others reset the host, build objects by hand and step it with Host.Frame.
 * Because the engine and the singletons are global, the assembly attribute stops tests from
 * running in parallel.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game;

// The engine and the game's singletons are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The rules the jobs rest on.
public class RuleTests
{
    /// <summary>
    /// Gives a SettingsScript on a new object right after Host.Reset, without opening any scene,
    /// unlike the tests that call Start.
    /// </summary>
    static SettingsScript NewSettings()
    {
        Host.Reset();
        return new GameObject("Settings").AddComponent<SettingsScript>();
    }

    [Fact]
    public void UpdateCheckVarsReplacesSharedLabelsAndAddsNewOnes()
    {
        SettingsScript settings = NewSettings();
        var target = new VarsClass();
        target.f.Add(new FloatElement("playerMaxNumJumps", 2f));
        target.f.Add(new FloatElement("tileSize", 4f));
        var update = new VarsClass();
        update.f.Add(new FloatElement("playerMaxNumJumps", 3.7f));
        update.s.Add(new StringElement("scoreMode", "time"));

        settings.UpdateCheckVars(target, update);

        // Only labels already in target are overwritten. playerMaxNumJumps changes, tileSize keeps
        // 4, and scoreMode, which target lacked, is added, so the float list stays at two.
        Assert.Equal(2, target.f.Count);
        Assert.Equal(4f, target.f.Find(x => x.label == "tileSize").value);
        Assert.Equal("time", target.s.Find(x => x.label == "scoreMode").value);
        settings.currPreset.vars = target;
        // A float var read through (int), as PlayerController.pullVars does.
        int jumps = (int)settings.GetVar("f", "playerMaxNumJumps");
        // 3.7 truncates to 3, which shows the value read is the updated one, not the old 2.
        Assert.Equal(3, jumps);
        string mode = settings.GetVar("s", "scoreMode");
        Assert.Equal("time", mode);
    }

    [Fact]
    public void LevelPresetsMergeOverTheDefaultAndAMissingOneFails()
    {
        Start();
        SettingsScript settings = SettingsScript.Instance;
        Assert.Equal(0, settings.loadPresetJSON("arena", "walls", 0, true));
        SpawnableObject kill = settings.currPreset.objectsList[1];
        // Merged over the default, killWalls keeps basicWalls as its type with its own kill mode,
        // timer and speed, and the default's versionNumber is still readable.
        Assert.Equal(("killWalls", "basicWalls"), (kill.name, kill.type));
        Assert.Equal("kill", kill.vars.s.Find(x => x.label == "wallMode").value);
        Assert.Equal(4f, kill.vars.f.Find(x => x.label == "timer").value);
        Assert.Equal(4f, kill.vars.f.Find(x => x.label == "moveSpeed").value);
        SpawnableObject waveObject = settings.currPreset.waves[1].waveObjects[0];
        Assert.Equal("basicWalls", waveObject.type);
        Assert.Equal("kill", waveObject.vars.s.Find(x => x.label == "wallMode").value);
        Assert.Equal(1f, settings.GetVar("f", "versionNumber"));

        // Waves loop.
        settings.NextWave();
        Assert.Equal(1, settings.currentWave);
        settings.NextWave();
        Assert.Equal(0, settings.currentWave);

        // Tiles: tileSize times numberOfTiles; any other ground mode: the model size.
        Assert.Equal(20f, settings.GetCalculation("worldSize"));
        settings.currPreset.vars.s.Find(x => x.label == "groundMode").value = "model";
        settings.currPreset.vars.f.Find(x => x.label == "groundModelSize").value = 30;
        Assert.Equal(30f, settings.GetCalculation("worldSize"));

        // A missing preset gives -1 and leaves the current preset empty: no objects and no float
        // vars.
        Assert.Equal(-1, settings.loadPresetJSON("arena", "nothere", 0, true));
        Assert.Empty(settings.currPreset.objectsList);
        Assert.Empty(settings.currPreset.vars.f);
    }

    [Fact]
    public void DataManagerStripsCommentsAndRefusesUnknownKeys()
    {
        Start();
        dataManager data = dataManager.Instance;
        // Leading spaces, line breaks and the // comment go, as does the space before it, while
        // the space after each colon stays.
        Assert.Equal("{\"a\": 1,\"b\": \"x\"}", data.stripComments("{\n  \"a\": 1, // one\r\n  \"b\": \"x\"\n}"));
        data.controlsObjectRaw.keyUp = "F13";
        Assert.Throws<KeyNotFoundException>(() => data.UpdateControls());
    }

    [Fact]
    public void ObstaclesNothingSpawnsStillRun()
    {
        Host.Reset();
        // None of these objects comes from a spawner: each is built and tuned here, and the host
        // is stepped directly.
        var hazard = new GameObject("hazard").AddComponent<ObstacleController>();
        hazard.mode = 1;
        hazard.moveSpeed = 10;
        var rising = new GameObject("rising").AddComponent<RisingObstacleScript>();
        rising.moveSpeed = 4;
        var boulder = new GameObject("boulder");
        boulder.transform.position = new Vector3(0, 5, 0);
        boulder.AddComponent<Rigidbody>();
        var indicator = new GameObject("indicator").AddComponent<DropIndicatorScript>();
        indicator.cylinderX = new GameObject("x");
        indicator.cylinderZ = new GameObject("z");
        indicator.boulder = boulder;
        var laser = new GameObject("laser");
        laser.transform.position = new Vector3(0, 1, -5);
        LineRenderer line = laser.AddComponent<LineRenderer>();
        laser.AddComponent<LaserScript>();
        // The cube centred at z 5 has its near face at z 4.5, where the beam starting at z -5 must
        // end after one frame.
        GameObject.CreatePrimitive(PrimitiveType.Cube).transform.position = new Vector3(0, 1, 5);

        Host.Frame(1 / 60f);
        Assert.Equal(new Vector3(0, 1, 4.5f), line.positions[1]);
        Assert.True(hazard.transform.position.x < 10 && hazard.transform.position.y == 0.9f);
        Assert.True(rising.transform.position.z > -10 && rising.transform.position.y > -9);
        Assert.True(indicator.cylinderX.transform.localScale.y > 0);
        // After 150 more frames the hazard and the indicator have removed themselves, while the
        // rising obstacle is still there.
        for (int i = 0; i < 150; i++) Host.Frame(1 / 60f);
        Assert.True(hazard == null);
        Assert.True(indicator == null);
        Assert.False(rising == null);
        Assert.Empty(Host.Errors);
    }
}
