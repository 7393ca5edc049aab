// The host's part that the Unity scene and prefab files did: each scene's and prefab's objects,
// built in code, with their fields, tags, colliders and events wired as the Inspector had them.
// Missing art is a blank placeholder: a plain material with a name.
using System;
using System.IO;
using TMPro;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Prefab roots that later builders hand out. AddPrefab runs each builder at once, so scoreOrb
    /// must be set before the basicWalls and spikeBomb builders read it, and every field must be
    /// set before any scene builder runs.
    /// </summary>
    static GameObject scoreOrb, tileGround, mapPoint, jumpProgress, projectile, deathLight;

    /// <summary>Registers the prefabs and the scenes in build order.</summary>
    public static void Register()
    {
        // Prefabs come first because the scene builders copy these fields into components; a scene
        // built earlier would get nulls.
        Prefabs();
        // The build index is the order of these calls: intro 0, menu 1, sss 2, levelSelect 3,
        // loseScreen 4. Program.Start loads index 0, and SceneManager.LoadScene by name looks the
        // name up here, so reordering changes what an index loads but not what a name loads.
        Host.AddScene("intro", Intro);
        Host.AddScene("menu", Menu);
        Host.AddScene("sss", Arena);
        Host.AddScene("levelSelect", LevelSelect);
        Host.AddScene("loseScreen", LoseScreen);
    }

    /// <summary>
    /// Reads the file from a data folder beside the executable each time the scene is built. A
    /// missing file throws out of the scene builder, and Host.LoadScene still wakes the components
    /// made up to that point.
    /// </summary>
    static TextAsset Data(string file) => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", file)));

    /// <summary>
    /// Each call makes a new material, so two calls with the same name still give two separate
    /// objects.
    /// </summary>
    static Material Art(string name) => new Material(Shader.Find("Standard")) { name = name };

    /// <summary>
    /// With a parent, the object is parented first so that the position is taken as local to that
    /// parent; with no parent it is the world position. Extra component types go to the
    /// constructor, as RectTransform does for UI objects.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, Vector3 localPosition = default, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = localPosition;
        }
        else go.transform.position = localPosition;
        return go;
    }

    /// <summary>
    /// Unlike Obj, this always sets localPosition and also sets the scale. The scoreOrb builder
    /// relies on a sphere from here carrying a SphereCollider.
    /// </summary>
    static GameObject Cube(string name, GameObject parent, Vector3 localPosition, Vector3 scale, PrimitiveType type = PrimitiveType.Cube)
    {
        GameObject go = GameObject.CreatePrimitive(type);
        go.name = name;
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        go.transform.localScale = scale;
        return go;
    }

    /// <summary>
    /// Adds a trigger box offset from the object by center and spanning size. For example, size (2,
    /// 1, 0.4) reaches 1 either way along x but only 0.2 along z.
    /// </summary>
    static BoxCollider Trigger(GameObject go, Vector3 center, Vector3 size)
    {
        var box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = true;
        return box;
    }

    /// <summary>
    /// UI text (TextMeshProUGUI) gets a RectTransform so it fits a canvas, while world-space
    /// TextMeshPro keeps a plain Transform. Either one is placed at its parent's origin.
    /// </summary>
    static T Text<T>(string name, GameObject parent) where T : TMP_Text =>
        Obj(name, parent, default, typeof(T) == typeof(TextMeshProUGUI) ? new[] { typeof(RectTransform) } : new Type[0]).AddComponent<T>();

    static TextMeshProUGUI Ui(string name, GameObject parent) => Text<TextMeshProUGUI>(name, parent);

    /// <summary>
    /// An empty RectTransform object that only groups UI children.
    /// </summary>
    static GameObject Panel(string name, GameObject parent) => Obj(name, parent, default, typeof(RectTransform));

    /// <summary>
    /// Adds LevelLoader plus a child Cross Fade carrying an Animator, then returns the same object.
    /// Callers can store that object or fetch the component from it, as Arena does for uiScript.
    /// </summary>
    static GameObject LevelLoader(GameObject on)
    {
        LevelLoader loader = on.AddComponent<LevelLoader>();
        loader.crossFade = Obj("Cross Fade", on);
        loader.crossFade.AddComponent<Animator>();
        return on;
    }

    /// <summary>
    /// While AddPrefab runs a builder, Host marks every new object as a prefab: it joins no scene
    /// list and its components are never woken.
    /// </summary>
    static void Prefabs()
    {
        deathLight = Host.AddPrefab("deathLight", () => new GameObject("deathLight"));

        // The sphere's collider is made a trigger so overlaps with the orb raise OnTrigger
        // messages.
        scoreOrb = Host.AddPrefab("scoreOrb", () =>
        {
            GameObject orb = Cube("scoreOrb", null, Vector3.zero, Vector3.one, PrimitiveType.Sphere);
            orb.GetComponent<SphereCollider>().isTrigger = true;
            OrbScript script = orb.AddComponent<OrbScript>();
            script.psGlow = Obj("Glow", orb).AddComponent<ParticleSystem>();
            return orb;
        });

        // Registered only by name for Resources.Load, since no field keeps this root. Each wall
        // state gets its own material.
        Host.AddPrefab("basicWalls", () =>
        {
            var wall = Obj("basicWalls").AddComponent<obsScriptBasicWalls>();
            wall.scoreOrb = scoreOrb;
            wall.obstacleMaterialPush = Art("wall push");
            wall.obstacleMaterialKill = Art("wall kill");
            wall.obstacleMaterialNoColl = Art("wall no collision");
            return wall.gameObject;
        });

        // All four parts start at the crusher's origin with unit scale, and both cubes carry the
        // Crushable tag.
        Host.AddPrefab("crusher", () =>
        {
            var crusher = Obj("crusher").AddComponent<obsScriptCrusher>();
            crusher.topCube = Cube("Top Cube", crusher.gameObject, Vector3.zero, Vector3.one);
            crusher.bottomCube = Cube("Bottom Cube", crusher.gameObject, Vector3.zero, Vector3.one);
            crusher.topCube.tag = crusher.bottomCube.tag = "Crushable";
            crusher.topLasers = Obj("Top Lasers", crusher.gameObject);
            crusher.bottomLasers = Obj("Bottom Lasers", crusher.gameObject);
            return crusher.gameObject;
        });

        Host.AddPrefab("growBomb", () =>
        {
            var bomb = Obj("growBomb");
            bomb.AddComponent<MeshRenderer>();
            var small = Obj("Small Sphere", bomb);
            small.AddComponent<MeshRenderer>();
            bomb.AddComponent<obsScriptGrowBomb>().smallSphere = small;
            return bomb;
        });

        Host.AddPrefab("spikeBomb", () =>
        {
            var bomb = Obj("spikeBomb");
            bomb.AddComponent<MeshRenderer>();
            var script = bomb.AddComponent<obsScriptSpikeBomb>();
            script.scoreOrb = scoreOrb;
            // A local helper that makes a named child with a renderer, one for each side of the
            // bomb.
            GameObject Bar(string name) { var bar = Obj(name, bomb); bar.AddComponent<MeshRenderer>(); return bar; }
            script.barPosX = Bar("Bar +X");
            script.barNegX = Bar("Bar -X");
            script.barPosZ = Bar("Bar +Z");
            script.barNegZ = Bar("Bar -Z");
            // The spikes sit under the surface until the bomb jumps.
            script.spikes1 = Obj("Spikes 1", bomb);
            // The two spike boxes, (2, 1, 0.4) along x and (0.4, 1, 2) along z, cross at the
            // centre. Their centres sit 0.2 down, so each spans from 0.7 below to 0.3 above the
            // bomb's origin.
            Trigger(script.spikes1, new Vector3(0, -0.2f, 0), new Vector3(2, 1, 0.4f));
            // Each spike object gets its own SpikeBombCollider, because Host sends trigger
            // messages only to components on the collider's own object.
            script.spikes1.AddComponent<SpikeBombCollider>();
            script.spikes2 = Obj("Spikes 2", bomb);
            Trigger(script.spikes2, new Vector3(0, -0.2f, 0), new Vector3(0.4f, 1, 2));
            script.spikes2.AddComponent<SpikeBombCollider>();
            return bomb;
        });

        // Four unit cubes, one at each corner of a square 3 across centred on the tower, listed in
        // order going round it.
        Host.AddPrefab("orbTower", () =>
        {
            var tower = Obj("orbTower").AddComponent<obsScriptTower>();
            tower.tower1 = Cube("Tower 1", tower.gameObject, new Vector3(-1.5f, 0, -1.5f), Vector3.one);
            tower.tower2 = Cube("Tower 2", tower.gameObject, new Vector3(1.5f, 0, -1.5f), Vector3.one);
            tower.tower3 = Cube("Tower 3", tower.gameObject, new Vector3(1.5f, 0, 1.5f), Vector3.one);
            tower.tower4 = Cube("Tower 4", tower.gameObject, new Vector3(-1.5f, 0, 1.5f), Vector3.one);
            return tower.gameObject;
        });

        // The trigger sits on the child Tile Top, 0.5 up at the cube's top face, and is 0.95 wide.
        // Tiles placed 1 apart would therefore leave a 0.05 gap between their top boxes.
        tileGround = Host.AddPrefab("tileGround", () =>
        {
            GameObject tile = Cube("tileGround", null, Vector3.zero, Vector3.one);
            var top = Obj("Tile Top", tile);
            Trigger(top, new Vector3(0, 0.5f, 0), new Vector3(0.95f, 0.2f, 0.95f));
            var script = top.AddComponent<tileGroundScript>();
            // One material instance serves as both the cube's shared material and the script's
            // default, so setting defaultMaterial again restores what the tile started with.
            script.defaultMaterial = tile.GetComponent<MeshRenderer>().sharedMaterial = Art("tile");
            script.secondMaterial = Art("tile touched");
            // Placed 0.48 up from Tile Top, just under the cube's top face at 0.5.
            script.delayIndicator = Obj("Delay Indicator", top, new Vector3(0, 0.48f, 0));
            script.delayIndicator.AddComponent<MeshRenderer>();
            script.ps = Obj("Dust", top).AddComponent<ParticleSystem>();
            return tile;
        });

        mapPoint = Host.AddPrefab("mapPoint", () =>
        {
            // A flat 2 × 0.1 × 2 slab with two world-space text labels as children.
            GameObject point = Cube("mapPoint", null, Vector3.zero, new Vector3(2, 0.1f, 2));
            var script = point.AddComponent<mapPointScript>();
            script.levelMaterial = Art("level point");
            script.pointMaterial = Art("map point");
            script.labelLocation = Text<TextMeshPro>("Location Label", point);
            script.labelIndex = Text<TextMeshPro>("Index Label", point);
            return point;
        });

        jumpProgress = Host.AddPrefab("jumpProgress", () =>
        {
            var gauge = Obj("jumpProgress").AddComponent<JumpProgressScript>();
            // The base cube sits at the gauge's origin. The two materials are only stored on the
            // script here; no renderer gets them.
            gauge.objBase = Cube("Base", gauge.gameObject, Vector3.zero, Vector3.one);
            gauge.completeProgressMaterial = Art("jump ready");
            gauge.incompleteProgressMaterial = Art("jump charging");
            return gauge.gameObject;
        });

        projectile = Host.AddPrefab("projectile", () =>
        {
            // A half-scale sphere with a Rigidbody, which Host.Frame steps on every frame whose
            // scaled delta is above zero.
            GameObject ball = Cube("projectile", null, Vector3.zero, Vector3.one * 0.5f, PrimitiveType.Sphere);
            ball.AddComponent<Rigidbody>();
            ball.AddComponent<playerProjectileScript>();
            return ball;
        });
    }

    /// <summary>
    /// Host.LoadScene holds back Awake until this builder returns, so every field set after
    /// AddComponent here is in place when the component wakes. The same holds for every scene
    /// builder.
    /// </summary>
    static void Intro()
    {
        var canvas = Obj("Canvas", null, default, typeof(RectTransform));
        var data = Obj("Data").AddComponent<dataManager>();
        data.levelsJSON = Data("levels.json");
        data.presetsJSON = Data("presets.json");
        data.controlsJSON = Data("controls.json");
        data.textPresetStatus = Ui("Preset Status", canvas);
        data.textLevelStatus = Ui("World Status", canvas);
        data.textControlsStatus = Ui("Controls Status", canvas);
        Obj("Settings").AddComponent<SettingsScript>();
        var intro = Obj("Intro").AddComponent<IntroController>();
        // Stores the Level Loader object itself, not its LevelLoader component.
        intro.levelLoader = LevelLoader(Obj("Level Loader"));
        intro.textSaveStatus = Ui("Save Status", canvas);
        intro.commandLine = Ui("CommandLine", canvas);
    }

    /// <summary>
    /// Five preset text files feed the menu, and the slider starts at 1 under the title Speed.
    /// </summary>
    static void Menu()
    {
        var canvas = Obj("Canvas", null, default, typeof(RectTransform));
        var menu = Obj("Main Menu", canvas).AddComponent<MainMenuScript>();
        menu.filePresetDefault = Data("menu/default.txt");
        menu.filePreset1 = Data("menu/preset1.txt");
        menu.filePreset2 = Data("menu/preset2.txt");
        menu.filePreset3 = Data("menu/preset3.txt");
        menu.filePreset4 = Data("menu/preset4.txt");
        menu.textPresetContents = Ui("Preset Contents", canvas);
        menu.textCurrentPresetLabel = Ui("Preset Label", canvas);
        var slider = Panel("Slider", canvas).AddComponent<SliderScript>();
        slider.title = "Speed";
        slider.value = 1;
        slider.TitleText = Ui("Slider Title", slider.gameObject);
        slider.ValueText = Ui("Slider Value", slider.gameObject);
        var terminal = Panel("Terminal", canvas);
        var field = terminal.AddComponent<TMP_InputField>();
        var controller = terminal.AddComponent<menuInputTerminalController>();
        // The input field's text is a UI child named TerminalText, the name Program's type command
        // looks up. terminalInputField points at that text object, not at the field's own object.
        field.textComponent = Ui("TerminalText", terminal);
        controller.terminalInputField = field.textComponent.gameObject;
        controller.MainMenu = menu.gameObject;
    }

    static void Arena()
    {
        // One object carries both the LevelLoader and the eventManager; the camera, the UI and the
        // phase listeners below all reach it.
        GameObject controller = LevelLoader(Obj("Game Controller"));
        var events = controller.AddComponent<eventManager>();

        // The player starts 10 units up, well above the score area at 0.55.
        var player = Obj("Player", null, new Vector3(0, 10, 0));
        var pc = player.AddComponent<PlayerController>();
        player.AddComponent<CharacterController>();
        // Each side sensor is a 0.2 × 0.5 × 0.2 trigger placed 0.6 out from the player's centre,
        // with a PlayerSensorScript to receive its trigger messages.
        GameObject Sensor(string name, Vector3 at, Vector3 size)
        {
            var sensor = Obj(name, player, at);
            Trigger(sensor, Vector3.zero, size);
            sensor.AddComponent<PlayerSensorScript>();
            return sensor;
        }
        pc.sensorPosX = Sensor("sensor +x", new Vector3(0.6f, 0, 0), new Vector3(0.2f, 0.5f, 0.2f));
        pc.sensorNegX = Sensor("sensor -x", new Vector3(-0.6f, 0, 0), new Vector3(0.2f, 0.5f, 0.2f));
        pc.sensorPosZ = Sensor("sensor +z", new Vector3(0, 0, 0.6f), new Vector3(0.2f, 0.5f, 0.2f));
        pc.sensorNegZ = Sensor("sensor -z", new Vector3(0, 0, -0.6f), new Vector3(0.2f, 0.5f, 0.2f));
        // The top and bottom sensors, 0.9 up and 0.9 down, carry no script, so their overlaps
        // reach only the other object's components.
        Trigger(Obj("sensor top", player, new Vector3(0, 0.9f, 0)), Vector3.zero, new Vector3(0.8f, 0.4f, 0.8f));
        Trigger(Obj("sensor bottom", player, new Vector3(0, -0.9f, 0)), Vector3.zero, new Vector3(0.8f, 0.4f, 0.8f));
        pc.psJump = Obj("Jump Particles", player).AddComponent<ParticleSystem>();
        // These fields take the prefab roots themselves, not copies in the scene.
        pc.deathLight = deathLight;
        pc.projectile = projectile;
        pc.projectileContainer = Obj("Projectiles");
        pc.orbHolder = Obj("Orbs");
        pc.hoverCube = Obj("Hover Cube");
        pc.hoverCube.AddComponent<MeshRenderer>();
        pc.eventManager = events;

        var camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var cam = camera.AddComponent<CameraController>();
        cam.target = player.transform;
        cam.pivot = Obj("Pivot").transform;
        cam.LevelLoader = controller;
        cam.skybox = Art("skybox");
        cam.maxViewAngle = 60;
        cam.minViewAngle = 30;
        pc.camera = camera;

        pc.normalLights = Obj("Lights");
        Obj("Light", pc.normalLights, new Vector3(0, 20, 0)).AddComponent<LightController>();

        var ground = Obj("Ground").AddComponent<GroundController>();
        ground.tileGround = tileGround;
        ground.player = player;

        // The solid floor of the model ground mode lies out of reach, below the fall cutoff.
        GameObject floor = Cube("Floor", null, new Vector3(0, -40, 0), Vector3.one);
        floor.transform.Rotate(0, 45, 0);
        floor.AddComponent<GroundScript>();

        var walls = Obj("Walls").AddComponent<WallController>();
        walls.wallTop = Cube("Wall Top", walls.gameObject, Vector3.zero, Vector3.one);
        walls.wallBottom = Cube("Wall Bottom", walls.gameObject, Vector3.zero, Vector3.one);
        walls.wallLeft = Cube("Wall Left", walls.gameObject, Vector3.zero, Vector3.one);
        walls.wallRight = Cube("Wall Right", walls.gameObject, Vector3.zero, Vector3.one);

        var canvas = Obj("Canvas", null, default, typeof(RectTransform));
        var ui = canvas.AddComponent<uiScript>();
        ui.panelScore = Panel("Score Panel", canvas);
        ui.panelProgress = Panel("Progress Panel", canvas);
        ui.panelControls = Panel("Controls Panel", canvas);
        ui.textScore = Ui("Final Score", ui.panelScore);
        ui.textBestScore = Ui("Best Score", ui.panelProgress);
        // Unlike intro.levelLoader, this field takes the LevelLoader component from the Game
        // Controller.
        ui.levelLoader = controller.GetComponent<LevelLoader>();
        pc.uiScript = ui;

        var score = Obj("Score").AddComponent<ScoreController>();
        // Four world-space texts under Score, one for each side, with a 1 × 1 × 2 backboard.
        score.topText = Text<TextMeshPro>("Score Top", score.gameObject).gameObject;
        score.bottomText = Text<TextMeshPro>("Score Bottom", score.gameObject).gameObject;
        score.leftText = Text<TextMeshPro>("Score Left", score.gameObject).gameObject;
        score.rightText = Text<TextMeshPro>("Score Right", score.gameObject).gameObject;
        score.backboard = Cube("Backboard", score.gameObject, Vector3.zero, new Vector3(1, 1, 2));
        score.scoreOrb = scoreOrb;
        score.orbHolder = pc.orbHolder;
        score.player = player;
        score.scoreGUI = Ui("Score Text", canvas);
        score.uiScript = ui;
        score.eventManager = events;
        pc.scoreController = score;
        // The ground gets the Score object, not the ScoreController component.
        ground.scoreController = score.gameObject;

        var area = Obj("Score Area", null, new Vector3(0, 0.55f, 0));
        // A flat 10 × 0.1 × 10 trigger centred 0.55 up. It spans x and z from -5 to 5, and y from
        // 0.5 to 0.6.
        Trigger(area, Vector3.zero, new Vector3(10, 0.1f, 10));
        score.scoreArea = area.AddComponent<scoreAreaScript>();

        var obstacles = Obj("Obstacles");
        var spawner = obstacles.AddComponent<spawnManager>();
        var container = obstacles.AddComponent<scriptObstacleContainer>();
        // These three are hooked to onPhaseChange in code, in this order: score, spawner, then
        // obstacle container.
        events.onPhaseChange.AddListener(score.pullVars);
        events.onPhaseChange.AddListener(spawner.pullVars);
        events.onPhaseChange.AddListener(container.UpdateChildrenVars);

        var gauges = Obj("Jump Progress").AddComponent<scriptJumpProgContainer>();
        gauges.jumpProgressPrefab = jumpProgress;
        gauges.player = player;

        var shadow = Obj("Shadow").AddComponent<dropShadowScript>();
        shadow.plane = Obj("Shadow Plane", shadow.gameObject);
        shadow.plane.AddComponent<MeshRenderer>();
        shadow.player = player;
    }

    /// <summary>
    /// Here the Player object carries levelSelectScript, and the camera carries both cameraWorldMap
    /// and LevelSelectCamera, which share one Pivot.
    /// </summary>
    static void LevelSelect()
    {
        var player = Obj("Player");
        var select = player.AddComponent<levelSelectScript>();
        select.mapPoint = mapPoint;
        select.cube = Obj("Cube", player);
        select.cube.AddComponent<Animation>();
        select.containerPoints = Obj("Map Points");
        // select.levelLoader holds the Level Loader object, and LevelSelectCamera gets that same
        // object below.
        select.levelLoader = LevelLoader(Obj("Level Loader"));

        var camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Transform pivot = Obj("Pivot").transform;
        var map = camera.AddComponent<cameraWorldMap>();
        map.player = player;
        map.pivot = pivot;
        map.containerMapPoints = select.containerPoints;
        var cam = camera.AddComponent<LevelSelectCamera>();
        cam.target = player.transform;
        cam.pivot = pivot;
        cam.LevelLoader = select.levelLoader;
        cam.maxViewAngle = 60;
        cam.minViewAngle = 30;
        select.camera = camera;

        // The best-score and run-count texts sit under Player Info, which is a child of the board.
        var board = Obj("Info Board").AddComponent<levelSelectInfoScreen>();
        board.textLevelTitle = Text<TextMeshPro>("Board Title", board.gameObject);
        board.textLevelDescrip = Text<TextMeshPro>("Board Description", board.gameObject);
        board.playerInfo = Obj("Player Info", board.gameObject);
        board.textPersonalBest = Text<TextMeshPro>("Board Best", board.playerInfo);
        board.textNumRuns = Text<TextMeshPro>("Board Runs", board.playerInfo);
        board.playerObj = player;
        board.cameraWorldMap = map;
        cam.infoBoard = board.gameObject;

        var canvas = Obj("Canvas", null, default, typeof(RectTransform));
        var ui = canvas.AddComponent<uiWorldMap>();
        ui.panelLevelInfo = Panel("Level Info", canvas);
        // The cast holds only because Panel builds with a RectTransform; with a plain Transform it
        // would throw InvalidCastException.
        ui.bgLevelInfo = (RectTransform)ui.panelLevelInfo.transform;
        ui.textLevelName = Ui("Level Name", ui.panelLevelInfo);
        ui.textLevelDescrip = Ui("Level Description", ui.panelLevelInfo);
        ui.panelBestScore = Panel("Best Score Panel", ui.panelLevelInfo);
        ui.textNumAttempts = Ui("Attempts", ui.panelBestScore);
        ui.textBestScore = Ui("Best Score", ui.panelBestScore);
        select.uiWorldMap = ui;
    }

    static void LoseScreen()
    {
        var lose = Obj("Lose").AddComponent<LoseController>();
        // The score text's canvas is made inline, and no field keeps it.
        lose.textScore = Ui("Lose Score", Obj("Canvas", null, default, typeof(RectTransform)));
        lose.levelLoader = LevelLoader(Obj("Level Loader"));
    }
}
