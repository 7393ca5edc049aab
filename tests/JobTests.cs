/*
 * Tests the game end to end through the Game helpers. Each test opens a fresh save folder with
 * Start, or an arena with Arena. Arena loads a named preset, lets beforeLoad edit it, then opens
 * scene 2 and runs 60 frames. Input comes as text lines: keys, mouse axes, clicks and typing on
 * named objects. Frames pass through Wait and Until. Checks read objects by name, the
 * SettingsScript and dataManager singletons and the 1.save file, and most tests end by requiring
 * Host.Errors to be empty.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

// One test a job, through the example's scenes.
public class JobTests
{
    [Fact]
    public void TitleCreatesTheSaveThenFindsIt()
    {
        Start();
        Assert.Equal("Save Data: NO SAVE FOUND (Fresh Save created)", Text("Save Status"));
        Assert.True(File.Exists(Path.Combine(Save, "1.save")));
        // Restart keeps the folder in Game.Save, so the second start reads the 1.save that the
        // first one wrote instead of making a new one.
        Restart();
        Assert.Equal("Save Data: FOUND (1 runs)", Text("Save Status"));
    }

    [Fact]
    public void TitleCommandLineLoadsFilesFromTheSaveFolder()
    {
        Start();
        File.WriteAllText(Path.Combine(Save, "mine.json"), "{\"worldName\": \"Mine\", \"levels\": [], \"camDistPoints\": [], \"points\": []}");
        // Every quoted W in the shipped controls becomes I, so the keyUp check below passes only
        // if this file, not the defaults, was loaded.
        File.WriteAllText(Path.Combine(Save, "keys.json"), File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "data/controls.json")).Replace("\"W\"", "\"I\""));
        File.WriteAllText(Path.Combine(Save, "group.json"), "{\"presetGroupName\": \"group\", \"presets\": [{\"name\": \"default\", \"objectsList\": [{\"type\": \"tower\", \"name\": \"t\"}]}]}");

        // The world is named without its extension, yet the status reports mine.json, while the
        // controls command below names its file in full; both reach the file in the save folder.
        Line("type CommandLine world mine");
        Line("click submitCommandLine");
        Assert.Equal("WORLD DATA: mine.json", Text("World Status"));
        Assert.Equal("Mine", dataManager.Instance.worldObject.worldName);

        Line("type CommandLine controls keys.json");
        Line("click submitCommandLine");
        Assert.Equal("CONTROLS DATA: keys.json", Text("Controls Status"));
        Assert.Equal(KeyCode.I, dataManager.Instance.controlsDict["keyUp"]);

        Line("type CommandLine preset group");
        Line("click submitCommandLine");
        Assert.Equal("PRESET DATA: group.json", Text("Preset Status"));
        Assert.True(SettingsScript.Instance.defaultSpawnObjects.ContainsKey("t"));

        // A missing file or a one-word command loads nothing.
        Line("type CommandLine world nothere");
        Line("click submitCommandLine");
        Line("type CommandLine world");
        Line("click submitCommandLine");
        // After both bad commands the status and the loaded world name still come from mine.json,
        // and neither command logs an error.
        Assert.Equal("WORLD DATA: mine.json", Text("World Status"));
        Assert.Equal("Mine", dataManager.Instance.worldObject.worldName);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LevelSelectWalksToALevelAndOpensIt()
    {
        Start();
        // Four lines make the stub's preferred height 4 × 36 = 144, above the panel's default of
        // 100, so the checks below can tell a resized panel from an untouched one.
        dataManager.Instance.worldObject.levels[0].description = "A\nlong\nfour-line\ndescription";
        Line("click StartGame");
        Until(() => Scene == 3);
        Wait(40);
        // Turned a quarter left, the map walks right on the up key, as the view shows it.
        Line("MouseX=-450");
        Wait(1);
        Line("W");
        Wait(40);
        Assert.Equal("Walls", Text("Level Name"));
        Assert.True(Obj("Level Info").activeSelf);
        // The panel's background grows to fit the description.
        float height = ((RectTransform)Obj("Level Info").transform).sizeDelta.y;
        Assert.Equal(Get<TMPro.TMP_Text>("Level Description").GetPreferredValues().y, height);
        Assert.True(height > 100);
        Line("Space");
        // Space opens the shown level; the arena scene must be active within 30 frames, with the
        // preset loaded under the lower-case name walls.
        Until(() => Scene == 2, 30);
        Assert.Equal("walls", SettingsScript.Instance.currPreset.name);
        // The file is read from disk once the arena is open, so the point and level indices must
        // already have been saved by then.
        string save = File.ReadAllText(Path.Combine(Save, "1.save"));
        Assert.Contains("<indexPointCurrent>1</indexPointCurrent>", save);
        Assert.Contains("<indexLevelCurrent>1</indexLevelCurrent>", save);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ArenaIsBuiltFromThePreset()
    {
        Arena("walls");
        Assert.Equal(25, Obj("Ground").transform.childCount);
        Assert.Equal(11.5f, Obj("Wall Top").transform.position.z, 3);
        Assert.Equal(-11.5f, Obj("Wall Left").transform.position.x, 3);
        // Each child of Jump Progress is one gauge; with two gauges of two blocks each, NotSame
        // requires each gauge to own its block list rather than share one.
        var gauges = Obj("Jump Progress").transform.Cast<Transform>().Select(t => t.GetComponent<JumpProgressScript>()).ToArray();
        Assert.Equal(2, gauges.Length);
        Assert.All(gauges, g => Assert.Equal(2, g.progressBlocks.Count));
        Assert.NotSame(gauges[0].progressBlocks, gauges[1].progressBlocks);
        Assert.Equal(1.5f, Player.transform.position.y, 3);
        Assert.True(Player.GetComponent<CharacterController>().isGrounded);
        // The camera colours one copy of the skybox, not a new one each frame.
        Material sky = RenderSettings.skybox;
        Wait(1);
        Assert.Same(sky, RenderSettings.skybox);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PlayerJumpsTeleportsAndLosesOnAFall()
    {
        Arena("walls");
        // Turning off Obstacles keeps spawned hazards from ending the run, so only the jump, the
        // teleport and the fall decide the outcome.
        Obj("Obstacles").SetActive(false);
        Line("Space");
        // The count falls to one on the key line itself, before any Wait, and later climbs back to
        // two as the charge refills.
        Assert.Equal(1, Player.currNumJumps);
        Wait(10);
        Assert.True(Player.transform.position.y > 3);
        // Back on the ground, the charge is still coming back.
        Wait(40);
        Assert.Equal(1.5f, Player.transform.position.y, 3);
        Assert.Equal(1, Player.currNumJumps);
        Until(() => Player.currNumJumps == 2, 100);

        // The teleport lands on the key's release, moved sideways by the scroll aimed while held.
        Line("Q");
        // The first line presses Q and the second keeps it held with a scroll of 2. The Wait that
        // follows has no Q, so it is the release, and only then does the player land at x 2, z 5.
        Line("Q MouseScrollWheel=2");
        Assert.Equal(0f, Player.transform.position.z, 3);
        Wait(1);
        Assert.Equal(5f, Player.transform.position.z, 3);
        Assert.Equal(2f, Player.transform.position.x, 3);
        // Each bare Q line followed by a Wait is a press and a release, so two more teleports
        // follow. They leave the player off the arena, where the loss takes more than one frame
        // and ends below -10.
        Line("Q");
        Wait(2);
        Line("Q");
        Wait(1);
        Assert.False(Lost);
        Until(() => Lost, 60);
        Assert.True(Player.transform.position.y < -10);

        // With loop fall a player below the arena comes back at height 20 and lands on it.
        Arena("walls", 0, () => SettingsScript.Instance.currPreset.vars.b.Find(x => x.label == "playerLoopFall").value = true);
        Obj("Obstacles").SetActive(false);
        Put(0, -9, 0);
        Wait(1);
        Until(() => Player.GetComponent<CharacterController>().isGrounded, 120);
        Assert.Equal(1.5f, Player.transform.position.y, 3);
        Assert.False(Lost);
        Assert.Empty(Host.Errors);
    }
}

/// <summary>
/// Obstacle and score tests. Most place the player with Put, hovering to switch the player's script
/// off while an obstacle acts on it.
/// </summary>
public class ArenaJobTests
{
    [Fact]
    public void TimeScoreRisesAndTheWaveAdvancesAfterItsDuration()
    {
        // Cutting wave 0's duration to 2 before the scene loads lets wave 1 arrive inside the
        // 120-frame limit used below.
        Arena("walls", 0, () => SettingsScript.Instance.currPreset.waves[0].scoreTarget.duration = 2);
        var score = Get<ScoreController>("Score");
        float first = score.rawScore;
        Assert.True(first > 0);
        Wait(30);
        Assert.True(score.rawScore > first);
        Assert.Equal(score.rawScore.ToString("F2"), Text("Score Text"));
        Until(() => SettingsScript.Instance.currentWave == 1, 120);
        Wait(1);
        // Single shows wave 1's spawner replaced wave 0's instead of being added beside it, and
        // classInfo names the preset's killWalls entry.
        var spawners = Obj("Obstacles").GetComponents<obsSpawnBasicWalls>();
        Assert.Single(spawners);
        Assert.Equal("killWalls", spawners[0].classInfo.name);
        // waveScore starts again with each wave; one frame after the switch it is still below 0.1.
        Assert.True(score.waveScore < 0.1f);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WallsCrossAndGoAndAKillWallEndsTheRun()
    {
        Arena("walls");
        // Lifted to y 30 and hovering, the player is clear of the walls, so the first wall can be
        // followed from spawn until it is gone within 600 frames.
        Put(0, 30, 0, hover: true);
        Until(() => Obj("basicWalls(Clone)") != null, 90);
        GameObject wall = Obj("basicWalls(Clone)");
        Assert.Equal("Crushable", wall.tag);
        Until(() => wall == null, 600);

        // Starting on wave 1, whose walls are in kill mode, with the player left standing, the run
        // must end within 400 frames.
        Arena("walls", 1);
        Until(() => Lost, 400);
        Assert.Equal("kill", Obj("basicWalls(Clone)").GetComponent<obsScriptBasicWalls>().wallMode);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CrusherClosesOnThePlayerBetweenItsCubes()
    {
        Arena("crusher", 0, () => SettingsScript.Instance.currPreset.waves[0].scoreTarget.duration = 2);
        Until(() => Obj("crusher(Clone)") != null, 90);
        Wait(1);
        var crusher = Get<obsScriptCrusher>("crusher(Clone)");
        // The crusher works along one axis: on axis 1 its current position is an x coordinate,
        // otherwise a z one, and the player is put at that coordinate at standing height 1.5.
        if (crusher.axis == 1) Put(crusher.currPos, 1.5f, 0);
        else Put(0, 1.5f, crusher.currPos);
        Wait(60);
        Assert.False(Lost);
        Until(() => Lost, 120);
        Assert.Equal(1, crusher.mode);
        // The wave came round again and its spawner was rebuilt, not added to.
        Assert.True(Get<ScoreController>("Score").rawScore > 2);
        Assert.Single(Obj("Obstacles").GetComponents<obsSpawnCrusher>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GrowBombLandsAndKillsWhileItGrows()
    {
        Arena("bombs");
        // Switching off the spike-bomb spawner on the shared Obstacles object leaves grow bombs as
        // the only hazard.
        Get<obsSpawnSpikeBomb>("Obstacles").spawnEnabled = false;
        Until(() => Obj("growBomb(Clone)") != null, 90);
        var bomb = Get<obsScriptGrowBomb>("growBomb(Clone)");
        // The bomb counts as landed once meshCol is set; it is then in mode 0 with no Rigidbody.
        Until(() => bomb.meshCol != null, 120);
        Assert.Equal(0, bomb.mode);
        Assert.Null(bomb.GetComponent<Rigidbody>());
        // Hovering 1.5 to one side of the bomb's centre, the player is caught while the bomb
        // grows, and the bomb is in mode 1 when the run ends.
        Put(bomb.transform.position.x + 1.5f, 1.5f, bomb.transform.position.z, hover: true);
        Until(() => Lost, 240);
        Assert.Equal(1, bomb.mode);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SpikeBombsSpikesKillAfterItsDelay()
    {
        Arena("bombs");
        Get<obsSpawnGrowBomb>("Obstacles").spawnEnabled = false;
        Until(() => Obj("spikeBomb(Clone)") != null, 90);
        var bomb = Get<obsScriptSpikeBomb>("spikeBomb(Clone)");
        // The player hovers right over the spike bomb; surviving 60 frames and losing within the
        // next 120 shows the spikes wait before they kill.
        Put(bomb.transform.position.x, 1.5f, bomb.transform.position.z, hover: true);
        Wait(60);
        Assert.False(Lost);
        Until(() => Lost, 120);
        Assert.Equal(1, bomb.mode);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TowersRiseAndTheirOrbsScore()
    {
        Arena("towers");
        Until(() => Obj("orbTower(Clone)") != null, 90);
        var tower = Get<obsScriptTower>("orbTower(Clone)");
        // After 300 frames the first segment has risen above 0.5, the fourth stands higher still
        // and the orb is above 2.
        Wait(300);
        Assert.True(tower.tower1.transform.position.y > 0.5f);
        Assert.True(tower.tower4.transform.position.y > tower.tower1.transform.position.y);
        Assert.True(tower.orb.transform.position.y > 2);

        var score = Get<ScoreController>("Score");
        Assert.Equal(3, Obj("Orbs").transform.childCount);
        // Orbs score by count, so the score starts at 0 and the text shows a whole number, unlike
        // the two-decimal time score.
        Assert.Equal(0, score.rawScore);
        Transform orb = Obj("Orbs").transform.GetChild(0);
        Put(orb.position.x, 1.5f, orb.position.z, hover: true);
        Wait(2);
        Assert.Equal(1, score.rawScore);
        Assert.Equal("1", Text("Score Text"));
        Assert.True(orb.gameObject == null);
        // The touched orb is destroyed within two frames, yet Orbs still holds three children, so
        // a new orb has taken its place.
        Assert.Equal(3, Obj("Orbs").transform.childCount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TilesScoreOnceDropAndComeBack()
    {
        Arena("tiles");
        var ground = Get<GroundController>("Ground");
        var score = Get<ScoreController>("Score");
        // Tile scoring counts the tiles touched. The player starts on tile 12, the middle of
        // indices 0 to 24, so the score is already 1.
        Assert.Equal(1, score.rawScore);
        tileGroundScript center = ground.transform.GetChild(12).GetChild(0).GetComponent<tileGroundScript>();
        Assert.True(center.playerTouched);
        // The touched tile drops: its collider goes off and the player falls below 0, while the
        // score stays 1 because no new tile was touched.
        Until(() => Player.transform.position.y < 0, 60);
        Assert.False(center.transform.parent.GetComponent<BoxCollider>().enabled);
        Assert.Equal(1, score.rawScore);

        // Every tile touched: the count restarts, the tiles near the player come back.
        Arena("tiles");
        // The list is copied before the loop, and each tile gets two frames so the touch
        // registers. Tiles are visited in child order, so 24 is last and 23 is the tile near the
        // player at the end.
        foreach (Transform tile in Obj("Ground").transform.Cast<Transform>().ToList())
        {
            Put(tile.position.x, 1.5f, tile.position.z, hover: true);
            Wait(2);
        }
        ground = Get<GroundController>("Ground");
        Assert.Equal(25, Get<ScoreController>("Score").rawScore);
        var tiles = ground.transform.Cast<Transform>().Select(t => t.GetChild(0).GetComponent<tileGroundScript>()).ToList();
        // After all 25 touches the count restarts: touchCount equals only the tiles still dropped,
        // those with status 2.
        Assert.Equal(tiles.Count(t => t.status == 2), ground.touchCount);
        tileGroundScript near = tiles[23];
        Assert.False(near.playerTouched);
        Assert.Equal(0, near.status);
        Assert.True(near.transform.parent.GetComponent<BoxCollider>().enabled);

        // Outside the tile score mode a dropped tile comes back by itself.
        Arena("tiles", 0, () => SettingsScript.Instance.currPreset.waves[0].scoreTarget.mode = "time");
        center = Obj("Ground").transform.GetChild(12).GetChild(0).GetComponent<tileGroundScript>();
        // Lifting the player off the centre tile, touched at spawn, lets that tile drop on its
        // own. It stays down at status 2 for at least 150 frames and comes back with its collider
        // on within 60 more.
        Put(0, 30, 0, hover: true);
        Until(() => center.status == 2, 60);
        Wait(150);
        Assert.Equal(2, center.status);
        Until(() => center.status == 0, 60);
        Assert.True(center.transform.parent.GetComponent<BoxCollider>().enabled);
        Assert.Empty(Host.Errors);
    }
}

/// <summary>
/// Tests of what follows a lost run: saving it, the score panel, and the lose and preset menu
/// scenes.
/// </summary>
public class ResultTests
{
    [Fact]
    public void LossSavesTheRunAndShowsTheResults()
    {
        Arena("walls");
        // With obstacles off, the run ends only on R, after Arena's 60 frames and 120 more, long
        // enough for a score above 1.5.
        Obj("Obstacles").SetActive(false);
        Wait(120);
        Line("R");
        Assert.True(Lost);
        SaveDataLevelElement run = dataManager.Instance.activeSave.levelProgress.Single(x => x.levelid == 1);
        float best = run.personalBest;
        // The preset's finalScore var and the saved personal best are the same value, and the file
        // on disk already has a personalBest entry.
        Assert.Equal(SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "finalScore").value, best);
        Assert.True(best > 1.5f);
        Assert.Contains("<personalBest>", File.ReadAllText(Path.Combine(Save, "1.save")));
        // The score panel stays hidden for at least 80 frames after the loss and shows within 100.
        Wait(80);
        Assert.False(Obj("Score Panel").activeSelf);
        Wait(20);
        Assert.True(Obj("Score Panel").activeSelf);
        Assert.Equal(best.ToString("F3"), Text("Final Score"));
        Assert.Equal(best.ToString("F3"), Text("Best Score"));

        // Space replays; a shorter run keeps the best.
        Line("Space");
        Until(() => !Lost && Obj("Score Panel") != null && !Obj("Score Panel").activeSelf, 30);
        Wait(40);
        // This run lasts about 40 frames, shorter than the first, so numRuns rises to 2 while
        // personalBest keeps the first score.
        Line("R");
        Assert.Equal(2, run.numRuns);
        Assert.Equal(best, run.personalBest);
        Assert.Equal(best.ToString("F3"), Text("Best Score"));
        Wait(100);
        Line("Escape");
        Until(() => Scene == 3, 30);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LoseScreenRecordsTheRunAndPlaysAgain()
    {
        Start();
        // Scene 4 opens directly with level 3 as current. One frame is enough for it to record a
        // run for that level and write it to 1.save.
        SettingsScript.Instance.loadPresetJSON("arena", "crusher", 0, true);
        dataManager.Instance.activeSave.indexLevelCurrent = 3;
        Host.LoadScene(4);
        Wait(1);
        Assert.Equal(1, dataManager.Instance.activeSave.levelProgress.Single(x => x.levelid == 3).numRuns);
        Assert.Contains("<levelid>3</levelid>", File.ReadAllText(Path.Combine(Save, "1.save")));
        // With the preset's waves cleared, PlayGame has to reload them: one wave is back before
        // the scene changes.
        SettingsScript.Instance.currPreset.waves.Clear();
        Line("click PlayGame");
        Assert.Single(SettingsScript.Instance.currPreset.waves);
        Until(() => Scene == 2, 30);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void PresetMenuOpensLoadsPresetsAndPlays()
    {
        Arena("walls");
        Line("M");
        Assert.Equal(1, Scene);
        Wait(1);
        Assert.Equal("Current Preset: Default", Text("Preset Label"));
        var log = new StringWriter();
        var console = System.Console.Out;
        // Console output is captured while preset1x loads so its log can be searched; finally
        // restores the console even if the click throws.
        System.Console.SetOut(log);
        try { Line("click loadPreset preset1x"); }
        finally { System.Console.SetOut(console); }
        Assert.Equal("Current Preset: 1", Text("Preset Label"));
        Assert.Contains("match dependent", log.ToString());
        Line("click loadPreset nothing");
        Assert.Equal("Current Preset: 1", Text("Preset Label"));

        var menu = Get<MainMenuScript>("Main Menu");
        // The pages wrap: left from page 0 goes to 3, right from 3 back to 0.
        Line("LeftArrow");
        Assert.Equal(3, menu.page);
        Line("RightArrow");
        Assert.Equal(0, menu.page);

        Assert.Equal("1", Text("Slider Value"));
        Line("click ValueChange 0.5");
        Assert.Equal("0.5", Text("Slider Value"));

        Line("type TerminalText set speed 2; play");
        Line("click submitTerminal");
        // Submitting the terminal command clears its text.
        Assert.Equal("", Text("TerminalText"));

        Line("click PlayGame");
        Assert.Equal(2, Scene);
        Assert.Empty(Host.Errors);
    }
}
