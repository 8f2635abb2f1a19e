/*
 * Builds each scene of the build list in code when SceneManager asks for it. Build sets the scene
 * count and the layer matrix and picks the direction the level runs. Manager then adds what every
 * scene shares, before Hub builds index 0 or Mode builds a game mode. The static ahead, gm, cam
 * and canvas are filled early in Build and read by later helpers, so Manager must run before
 * anything that calls Along, Spark or Ui or parents to the camera. Objects passed to
 * Engine.Template become the copy sources held in prefab fields, and several templates hold each
 * other's, forming the loops the spawners copy from.
 */
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds, in code, the smallest scene that each index of the build list needs: the objects that its
/// scripts look up by name or tag, the inspector values they read and the templates they copy. Art
/// is a blank placeholder: a named Sprite, a silent AudioClip.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The hub at 0 plus the nine modes 1 to 9; Build writes this into sceneCountInBuildSettings.
    /// </summary>
    public const int Count = 10;

    /// <summary>
    /// Indexed by mode number 1 to 8, the same numbers as the hub's mode balloons. Slot 0 is never
    /// read, and shark attack (9) has no balloon.
    /// </summary>
    static readonly string[] modeTexts = { "", "CLASSIC", "BALLOON RIGHT", "TRIPPY", "COLOSSUS", "ELECTRIC AVE", "FLIGHT WITH A TRAIL", "WORD OF BALLOONS", "BALLOON LIGHT" };
    static readonly string[] funAmounts = { "", "10%", "20%", "30%", "40%", "50%", "60%", "70%", "80%" };

    // Where the level runs: classic and most modes toward -x, balloon right toward +x, shark attack up.
    static Vector2 ahead;
    /// <summary>
    /// Set by Manager and read by later steps of the same Build; each Build replaces them.
    /// </summary>
    static GameManager gm;
    static Transform cam, canvas;

    // The layer matrix: the dying player (layer 5) meets only the screen's top and bottom, so it
    // falls through the level; the balloons of balloon light escape through the trailing side.
    const int edgeLayer = 8, balloonLayer = 9, sideLayer = 10;

    public static void Build(int index)
    {
        SceneManager.sceneCountInBuildSettings = Count;
        // Layer 5 is ignored against every layer but the edge layer, itself included.
        // Physics2D.Reset leaves ignored layer pairs in place, so each Build sets them again.
        for (int layer = 0; layer < 32; layer++) Physics2D.IgnoreLayerCollision(5, layer, layer != edgeLayer);
        Physics2D.IgnoreLayerCollision(balloonLayer, sideLayer, true);
        // Balloon right (2) runs toward +x and shark attack (9) runs upward; every other index,
        // the hub included, gets -x.
        ahead = index == 2 ? new Vector2(1, 0) : index == 9 ? new Vector2(0, 1) : new Vector2(-1, 0);
        Manager(index);
        if (index == 0) Hub();
        else Mode(index);
    }

    /// <summary>
    /// The position is set after parenting, so x and y are relative to the parent when one is
    /// given; z is 0.
    /// </summary>
    static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    // The scripts move their own bodies; the engine only pushes those that are not kinematic out of
    // what they run into.
    static Rigidbody2D Body(GameObject go, bool kinematic = true)
    {
        // Bodies default to kinematic. Only the player, the fish and balloon light's balloons pass
        // false.
        var body = go.AddComponent<Rigidbody2D>();
        body.isKinematic = kinematic;
        return body;
    }

    static SpriteRenderer Art(GameObject go, string sprite)
    {
        var sr = go.AddComponent<SpriteRenderer>();
        // Each call makes a new Sprite that carries only its name, which show prints.
        sr.sprite = new Sprite(sprite);
        return sr;
    }

    // A silent second.
    static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

    static AudioSource Sound(GameObject go, string clip, bool loop = false)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = Clip(clip);
        source.loop = loop;
        // Looping sources start at once; the others wait for a script to play them.
        if (loop) source.Play();
        return source;
    }

    static T Ui<T>(string name, float x, float y, Transform parent, bool shown = true) where T : Graphic, new()
    {
        // Graphics get a RectTransform and sit 10 along z in the canvas. With shown false they
        // stay disabled, so the summary and show skip them until a script enables them.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 10);
        var graphic = go.AddComponent<T>();
        graphic.enabled = shown;
        return graphic;
    }

    static Text Label(string name, float x, float y, Transform parent, string text = "", bool shown = true)
    {
        var label = Ui<Text>(name, x, y, parent, shown);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Maps a distance along the level and an offset across it to a world point. With ahead (-1,
    /// 0), Along(45, 0) is (-45, 0, 0); with ahead (0, 1) it is (0, 45, 0). The sign of ahead.y is
    /// not applied, so distance counts upward there.
    /// </summary>
    static Vector3 Along(float distance, float across) =>
        ahead.x != 0 ? new Vector3(ahead.x * distance, across, 0) : new Vector3(across, distance, 0);

    static GameObject Place(GameObject go, Vector3 at)
    {
        go.transform.position = at;
        return go;
    }

    /// <summary>The GameManager, the camera with its screen edges, and the UI that both read.</summary>
    static void Manager(int index)
    {
        var manager = Make("GameManager", 0, 0);
        manager.AddComponent<AudioLowPassFilter>().enabled = false;
        gm = manager.AddComponent<GameManager>();
        // Each mode flag matches one index from 2 to 9, so classic (1) and the hub leave all eight
        // false.
        gm.balloonRightMode = index == 2;
        gm.balloonTrippyMode = index == 3;
        gm.colossusMode = index == 4;
        gm.electricAveMode = index == 5;
        gm.shitFlightMode = index == 6;
        gm.wordOfBalloonsMode = index == 7;
        gm.balloonLightMode = index == 8;
        gm.sharkAttackMode = index == 9;
        // The hub does not score, so its texts keep what the mode balloons show.
        gm.scoreTimerOG = gm.scoreTimer = index == 0 ? 1000f : 0.1f;
        gm.freezeTimeOG = gm.freezeTime = 1.5f;
        gm.specialRedBalloonColor = new Color(1, 0, 0, 1);
        gm.instructionsTimerOG = 10f;
        gm.instructionsSkipTimer = 1f;
        gm.energyTimerOG = 5f;
        gm.currentControllers = new string[0];
        gm.ambientWind = Sound(manager, "ambientWind", true);
        gm.deathTune = Sound(manager, "deathTune");
        gm.wilhelmScream = Sound(manager, "scream");
        gm.controllerNotificationSource = Sound(manager, "notification");

        var camera = Make("Main Camera", 0, 0, null, "MainCamera");
        cam = camera.transform;
        cam.position = new Vector3(0, 0, -10);
        // Colossus shows a larger view, 15 instead of 10.
        camera.AddComponent<Camera>().orthographicSize = index == 4 ? 15 : 10;
        var script = camera.AddComponent<CameraScript>();
        // The hub and colossus do not scroll and shark attack scrolls at 0.5. The rest scroll at 3
        // times ahead.x: -3 for most, +3 for balloon right.
        script.scrollSpeed = index == 0 || index == 4 ? 0 : index == 9 ? 0.5f : 3 * ahead.x;
        script.SOTCMode = index == 4;
        script.camSpeed = 2;
        script.windowDist = 3;
        // Colossus gets no screen edges and the hub only a top.
        if (index != 4)
        {
            // Wide enough that a player falling behind the trailing side still meets the bottom.
            Box(Make("TopOfScreen", 0, 10.5f, cam, "TopOfScreen"), 60, 1).gameObject.layer = edgeLayer;
            if (index != 0)
            {
                // The bottom sits at -10.5 from the camera, mirroring the top; both are on the
                // edge layer.
                Box(Make("BottomOfScreen", 0, -10.5f, cam, "BottomOfScreen"), 60, 1).gameObject.layer = edgeLayer;
            }
            if (index == 9)
            {
                // In shark attack both sides stay on the default layer, and sparks are caught
                // below the screen at -14.
                Box(Make("SideOfScreen", -18.3f, 0, cam, "SideOfScreen"), 1, 22);
                Box(Make("SideOfScreen", 18.3f, 0, cam, "SideOfScreen"), 1, 22);
                Box(Make("SparkDestroy", 0, -14, cam, "SparkDestroy"), 50, 1);
            }
            else if (index != 0)
            {
                // The screen's trailing side carries the player along; past it things escape.
                Box(Make("SideOfScreen", -ahead.x * 18.3f, 0, cam, "SideOfScreen"), 1, 22).gameObject.layer = sideLayer;
                // With ahead (-1, 0) the side is at +18.3 from the camera and this spark catcher
                // is beyond it at +22. The side is on the layer that balloon light's balloons
                // ignore.
                Box(Make("SparkDestroy", -ahead.x * 22, 0, cam, "SparkDestroy"), 1, 40);
            }
        }

        // The canvas is a child of the camera, so every label built on it moves with the view.
        canvas = Make("Canvas", 0, 0, cam).transform;
        Label("ScoreText", -12, 9, canvas, "000000");
        Label("TopScoreText", 0, 9, canvas, "000000");
        Label("RankText", 12, 9, canvas, "50");
        // Hidden at first, with its blink script attached.
        Label("GameOverRestart", 0, -3, canvas, "", false).gameObject.AddComponent<TextBlink>().blinkTimerOG = 0.5f;
        // The notification panel and its text start hidden. PanelFadeAndDie gets both so it can
        // fade and hide them together.
        var panel = Ui<Image>("ControllerNotificationPanel", 0, -8, canvas, false);
        var fade = panel.gameObject.AddComponent<PanelFadeAndDie>();
        fade.thisPanel = panel;
        fade.panelText = Label("PanelText", 0, 0, panel.transform, "", false);
        // The same point as the pause room Mode builds at (500, 500); the hub has the point but no
        // room.
        Make("PauseSpawnPoint", 500, 500);
    }

    static void Hub()
    {
        // The platform's top is at -1.5 and the player's 1x1 box spans -0.5 to 0.5, so the player
        // drops 1 before landing.
        var player = Player(0, 0);
        Platform("Platform", 0, -2, 40);
        var pause = Ui<Image>("PauseImage", 0, 0, canvas, false);
        var quitText = Label("GameOverText", 0, 0, pause.transform, "", false);
        // Starts with zero width along x.
        quitText.transform.localScale = new Vector3(0, 1, 1);
        var outline = Art(Make("flapOutline", -16, 8), "flapOutline");

        // The loading balloon and its location marker start at the same point (0, 8).
        var loader = Make("SceneLoadingBalloon1", 0, 8);
        Art(loader, "loadingBalloon");
        Box(loader, 1.5f, 2);
        loader.AddComponent<slbScript>();
        Make("SceneLoadingBalloonLocation", 0, 8);

        var manager = Make("GameSelectScreenManager", 0, 0);
        Sound(manager, "select");
        var gsm = manager.AddComponent<GameSelectManager>();
        gsm.gameSelectClips = new[] { Clip("pause"), Clip("redPlatformGone"), Clip("controller") };
        gsm.redPlatforms = new List<GameObject>();
        gsm.currentControllers = new string[0];
        // Eight slots, one per mode balloon, filled by the loop below at mode - 1.
        gsm.checkMarkSprites = new SpriteRenderer[8];
        gsm.resetTimer = gsm.resetTimerOG = 60;
        gsm.destroyRed = gsm.destroyRedOG = 1;
        gsm.stretchSpeed = 0.5f;
        gsm.textStretchSpeed = 5;
        gsm.pauseColor = new Color(0, 0, 0, 0.7f);
        gsm.controllerCheckTimer = gsm.controllerCheckTimerOG = 2;
        gsm.flapOutline = outline;

        gsm.gameModeBalloons = new GameObject[8];
        // Balloons sit at y 5 and x = -18 + 4 * mode, 4 apart: mode 1 at -14, mode 8 at 14.
        for (int mode = 1; mode <= 8; mode++)
        {
            var balloon = Make("ModeBalloon" + mode, -18 + 4 * mode, 5, null, "SceneBalloon");
            Box(balloon, 1.5f, 2);
            balloon.AddComponent<Animator>();
            var select = balloon.AddComponent<SceneSelectBalloonControl>();
            select.sceneToLoad = mode;
            select.gameModeText = modeTexts[mode];
            select.funAmount = funAmounts[mode];
            var pulse = Make("Pulse", 0, 0, balloon.transform);
            Art(pulse, "modeBalloon" + mode);
            var pulsing = pulse.AddComponent<PulsingScale>();
            pulsing.speed = 0.5f;
            pulsing.maxScaleInc = 0.2f;
            gsm.checkMarkSprites[mode - 1] = Art(Make("CheckMark", 0, -1.5f, balloon.transform), "checkMark");
            gsm.gameModeBalloons[mode - 1] = balloon;
        }

        // The shark's cage, two walls and a roof of red platforms that go once every mode has been played.
        Box(Art(Make("Shark", 17, -1.25f, null, "Shark"), "shark").gameObject, 2, 1.5f);
        // The shark's 2 by 1.5 box spans x 16 to 18. The walls span x 15 to 15.5 and 18.5 to 19,
        // from y -1.5 to 0.5, and the roof covers x 14.75 to 19.25 from 0.5 to 1.5, so the shark
        // is closed in on three sides and above.
        foreach (var (x, y, width, height) in new[] { (15.25f, -0.5f, 0.5f, 2f), (18.75f, -0.5f, 0.5f, 2f), (17f, 1f, 4.5f, 1f) })
        {
            // Platform returns the object, so its renderer is tinted red after it is made.
            Platform("RedPlatform", x, y, width, height).GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
        }
    }

    static GameObject Platform(string name, float x, float y, float width, float height = 1)
    {
        // Each platform is a solid box tagged Platform with no body of its own; a caller may retag
        // it.
        var platform = Make(name, x, y, null, "Platform");
        Art(platform, "platform");
        Box(platform, width, height);
        return platform;
    }

    static PlayerControl Player(float x, float y)
    {
        var go = Make("Player", x, y, null, "Player");
        // Not kinematic, so the physics pushes the player out of solid boxes it runs into.
        Body(go, false);
        Box(go, 1, 1);
        Art(go, "player");
        go.AddComponent<Animator>();
        var player = go.AddComponent<PlayerControl>();
        player.speedH = 3;
        player.maxSpeedH = 6;
        player.maxDownVel = 8;
        player.gravityDown = 12;
        player.jumpVel = 6;
        player.flapCDOG = 0.25f;
        player.deathTime = 1;
        player.flapAnimTimerOG = 0.2f;
        player.inFlightSprite = new Sprite("playerInFlight");
        player.electroSFX = Sound(go, "electro");
        player.platformLand = Sound(go, "platformLand");
        player.sizzleSFX = Clip("sizzle");
        var wings = Make("Wings", 0, 0, go.transform);
        var flap = wings.AddComponent<WingFlap>();
        flap.wings = new[] { new Sprite("wingsRest"), new Sprite("wingsFlap") };
        // The wings start on the first of the two sprites.
        wings.AddComponent<SpriteRenderer>().sprite = flap.wings[0];
        flap.resetTimerOG = 0.1f;
        return player;
    }

    static void Mode(int index)
    {
        // The pause room, far from the level.
        Make("PauseCanvas", 500, 500);
        // The pause room's floor is tagged BottomOfScreen in shark attack and Platform elsewhere.
        Platform("Platform", 500, 498.5f, 30).tag = index == 9 ? "BottomOfScreen" : "Platform";
        // The resume and quit balloons stand 3 either side of the room's middle at x 500.
        PauseBalloon("ResumeBalloon", 497).resumeGame = true;
        PauseBalloon("QuitBalloon", 503).quitGame = true;
        if (index == 9)
        {
            Box(Art(Make("CreditsMenu", 510, 500, null, "CreditsMenu"), "credits").gameObject, 2, 4);
        }
        Label("GameOverText", 0, 2, canvas, "GAME OVER", false);

        // Colossus builds its own arena and returns, so it gets none of the player, level or sun
        // below.
        if (index == 4)
        {
            Colossus();
            return;
        }
        // Shark attack plays a fish instead of the winged player.
        if (index == 9)
        {
            Fish();
        }
        else
        {
            var player = Player(0, 0);
            // The platform's top is at -1, half a unit below the player's box.
            Platform("Platform", 0, -1.5f, 6);
            if (index == 6)
            {
                player.fartSource = Sound(player.gameObject, "fart");
                // Spark tags its object Spark. This setup runs before the template is made, so the
                // trail template ends Untagged.
                player.fartSparkToInstantiate = Spark("TrailSpark", s => { s.poopSpark = true; s.gameObject.tag = "Untagged"; });
            }
            if (index == 7)
            {
                player.drippingParticles = Make("Drips", 0, -0.5f, player.transform);
                // The drips start inactive.
                player.drippingParticles.SetActive(false);
            }
            if (index == 8)
            {
                // The light is a child of the player, so it moves with it.
                Make("PointLight", 0, 0, player.transform).AddComponent<Light>().range = 10;
            }
        }
        if (index == 3)
        {
            // The trippy components all go on the camera; their lists start empty and the reverb
            // starts off.
            var trippy = cam.gameObject.AddComponent<TrippyCamControl>();
            trippy.effectsList = new List<Component>();
            trippy.orderOfEffects = new List<Component>();
            trippy.turnOldestOffTimer = trippy.turnOldestOffTimerOG = 3;
            var swing = cam.gameObject.AddComponent<SwingMeScript>();
            swing.minBound = -10;
            swing.maxBound = 10;
            swing.rotateSpeed = 0.3f;
            cam.gameObject.AddComponent<VignetteAndChromaticAberration>().intensity = 0.3f;
            cam.gameObject.AddComponent<AudioReverbZone>().enabled = false;
        }
        if (index == 5)
        {
            // The meter starts at 5, the same as energyTimerOG, and sits at the canvas's top left.
            var meter = new GameObject("EnergyMeter", typeof(RectTransform));
            meter.transform.SetParent(canvas);
            meter.transform.localPosition = new Vector3(-15, 9, 10);
            meter.AddComponent<Slider>().value = 5;
        }
        // Only word of balloons (7) and shark attack (9) get the sun.
        if (index == 7 || index == 9)
        {
            Sun();
        }
        Level(index);
    }

    static slbScript PauseBalloon(string name, float x)
    {
        // Pause balloons are tagged SceneBalloon like the hub's mode balloons, and their sprite
        // takes the object's name.
        var balloon = Make(name, x, 500, null, "SceneBalloon");
        Art(balloon, name);
        Box(balloon, 1.5f, 3);
        balloon.AddComponent<Animator>();
        return balloon.AddComponent<slbScript>();
    }

    static GameObject Spark(string name, System.Action<SparkBehavior> setup)
    {
        var go = Make(name, 0, 0, null, "Spark");
        Body(go);
        Box(go, 0.5f, 0.5f);
        Art(go, "spark");
        var spark = go.AddComponent<SparkBehavior>();
        spark.vertSpeed = 2;
        // Sparks drift sideways at 2 only in shark attack; the setup below may change both speeds.
        spark.horSpeed = gm.sharkAttackMode ? 2 : 0;
        if (gm.electricAveMode)
        {
            // In electric ave each spark template carries its own energy template.
            var energy = Make("SparkEnergy", 0, 0);
            Art(energy, "energy");
            energy.AddComponent<SparkEnergyControl>().speed = 0.5f;
            spark.sparkEnergyPrefab = Engine.Template(energy);
        }
        // Setup runs last, so its values win: the river spark ends with vertSpeed 0 and horSpeed
        // 3.
        setup(spark);
        return Engine.Template(go);
    }

    /// <summary>The endless level: balloon, spark, bubble and water spawners laid out ahead.</summary>
    static void Level(int index)
    {
        var balloon = Make("GreenBalloon", 0, 0, null, "Balloon");
        // Only balloon light puts its balloons on the balloon layer, which ignores the trailing
        // side, and gives them a body that is not kinematic.
        balloon.layer = index == 8 ? balloonLayer : 0;
        Body(balloon, index != 8);
        Box(balloon, 1, 1.5f);
        Art(balloon, "greenBalloon");
        balloon.AddComponent<Animator>();
        var control = balloon.AddComponent<GreenBalloonControl>();
        control.regularSprite = new Sprite("greenBalloon");
        control.explosionSprite = new Sprite("balloonPop");
        control.timeToDie = 0.5f;
        control.balloonPop = Clip("balloonPop");
        if (index == 9)
        {
            control.move = true;
            control.movement = new Vector3(0.03f, 0, 0);
        }
        if (index == 8)
        {
            // Each balloon-light balloon carries a range-2 light whose flare script starts off.
            var glow = Make("BalloonLight", 0, 0, balloon.transform);
            glow.AddComponent<Light>().range = 2;
            var flare = glow.AddComponent<LightFlareAndDie>();
            flare.speed = 10;
            flare.enabled = false;
        }
        // The spawner template holds the balloon template and each balloon holds the spawner
        // template, so each can lead to the other.
        var spawner = Make("BalloonSpawner", 0, 0);
        spawner.AddComponent<BalloonSpawner>().greenBalloonPrefab = Engine.Template(balloon);
        control.balloonSpawnerPrefab = Engine.Template(spawner);
        // Nine spawners 15 apart, starting 12 ahead: in classic at x -12, -27 and so on to -132;
        // in shark attack at y 12 to 132.
        for (int i = 0; i < 9; i++)
        {
            Object.Instantiate(spawner, Along(12 + 15 * i, 0), Quaternion.identity);
        }

        // Each kind of spark zone places the next kind when it is passed: plain, cloud, river.
        Vector2 zoneSize = ahead.x != 0 ? new Vector2(8, 20) : new Vector2(40, 8);
        // Zones are 8 wide and 20 tall when the level runs along x, and 40 wide and 8 tall when it
        // runs up. Plain zones hold 4 sparks; cloud and river zones hold 3.
        var plain = Zone("SparkZone", zoneSize, 4, Spark("Spark", s => { }));
        // Any sideways speed is jittered and multiplied up to about 9 times, which no cloud holds until
        // the player comes, so cloud sparks only rise and fall, turning at the cloud's top and bottom.
        var cloud = Zone("CloudZone", zoneSize, 3, Spark("CloudSpark", s => { s.cloudSpark = true; s.horSpeed = 0; }));
        // When the level runs along x, the cloud trigger is 14 tall within the 20-tall zone;
        // otherwise it takes the zone's full height.
        Box(Make("Clouds", 0, 0, cloud.transform, "Clouds"), zoneSize.x, ahead.x != 0 ? 14 : zoneSize.y, true);
        var river = Zone("RiverZone", zoneSize, 3, Spark("RiverSpark", s => { s.riverSpark = true; s.vertSpeed = 0; s.horSpeed = 3; }));
        // River sparks move sideways at 3 between two triggers 10 apart, at x -5 and +5 in the
        // zone.
        Box(Make("RiverPong", -5, 0, river.transform, "RiverPong"), 1, zoneSize.y, true);
        Box(Make("RiverPong", 5, 0, river.transform, "RiverPong"), 1, zoneSize.y, true);
        // The three templates point at each other in a loop: plain to cloud, cloud to river, river
        // to plain.
        plain.GetComponent<SpawnSparks>().sparkSpawnerToSpawn = cloud;
        cloud.GetComponent<SpawnSparks>().sparkSpawnerToSpawn = river;
        river.GetComponent<SpawnSparks>().sparkSpawnerToSpawn = plain;
        // Electric ave's energy lasts 5 s, so its first sparks are within reach.
        Object.Instantiate(plain, Along(index == 5 ? 12 : 45, 0), Quaternion.identity);
        // In classic, cloud lands at x -95 and river at -145, each 50 after the one before,
        // starting from the plain zone at -45.
        Object.Instantiate(cloud, Along(95, 0), Quaternion.identity);
        Object.Instantiate(river, Along(145, 0), Quaternion.identity);

        // Water zones come in twins, so that neither copies itself.
        GameObject Water()
        {
            var zone = Make("WaterZone", 0, 0, null, "WaterZone");
            // 4 wide across a run along x, 40 wide and 4 tall across an upward run; each zone is a
            // trigger tagged WaterZone.
            Box(zone, ahead.x != 0 ? 4 : 40, ahead.x != 0 ? 20 : 4, true);
            Art(zone, "water");
            return zone;
        }
        GameObject water = Water(), twin = Water();
        water.AddComponent<WaterSpawner>().screenOfWaterPrefab = Engine.Template(twin);
        twin.AddComponent<WaterSpawner>().screenOfWaterPrefab = Engine.Template(water);
        // Only the first zone is placed, 70 ahead.
        Object.Instantiate(water, Along(70, 0), Quaternion.identity);

        if (ahead.x < 0)
        {
            // Bubbles place their next spawner toward -x, so only the modes that scroll that way have them.
            var bubble = Make("Bubble", 0, 0);
            Body(bubble);
            Box(bubble, 1, 1);
            Art(bubble, "bubble");
            bubble.AddComponent<Animator>();
            var behavior = bubble.AddComponent<BubbleBehavior>();
            behavior.explosionSprite = new Sprite("bubblePop");
            behavior.vertSpeed = 1.5f;
            behavior.timetoDie = 0.5f;
            var bubbles = Make("BubbleSpawner", 0, 0);
            Box(bubbles, 2, 20, true);
            bubbles.AddComponent<SpawnBubble>().prefabToSpawn = Engine.Template(bubble);
            behavior.bubbleSpawnerToSpawn = Engine.Template(bubbles);
            // Placed at the fixed point (-30, -4.7) rather than through Along, which in these
            // modes is 30 ahead of the origin.
            Object.Instantiate(bubbles, new Vector3(-30, -4.7f, 0), Quaternion.identity);
        }
        if (ahead.y == 0)
        {
            // Runs along x get a lava strip 20 ahead at y -8 and a 4-wide platform with
            // ExistenceBlink 8 ahead at y -4; shark attack gets neither.
            Box(Make("Lava", 20 * ahead.x, -8, null, "Lava"), 6, 1, true);
            var blink = Platform("Platform", 8 * ahead.x, -4, 4);
            blink.AddComponent<ExistenceBlink>().existForOG = 2;
        }
    }

    static GameObject Zone(string name, Vector2 size, int sparks, GameObject spark)
    {
        // Each zone is a trigger tagged MazeZone; the template, not the object, is returned.
        var zone = Make(name, 0, 0, null, "MazeZone");
        Box(zone, size.x, size.y, true);
        var spawn = zone.AddComponent<SpawnSparks>();
        spawn.maxStars = sparks;
        spawn.prefabToSpawn = spark;
        return Engine.Template(zone);
    }

    static void Sun()
    {
        // Positions near the middle, where the float steps of its approach still reach them.
        var sun = Make("Sun", 3, 3.5f, cam, "Sun");
        // Set again so the sun sits at z 10, as do the positions it moves between.
        sun.transform.localPosition = new Vector3(3, 3.5f, 10);
        Art(sun, "sun");
        sun.AddComponent<Animator>();
        Sound(sun, "sunLaugh");
        // A 2x2 solid box and a larger 8x8 trigger share the object.
        Box(sun, 2, 2);
        Box(sun, 8, 8, true);
        var control = sun.AddComponent<SunControl>();
        control.positionsToMoveTo = new[] { new Vector3(3, 3.5f, 10), new Vector3(-3, 3.5f, 10), new Vector3(0, 2.5f, 10) };
        control.enlargeSize = new Vector3(2, 2, 1);
        control.moveTimer = control.moveTimerOG = 6;
        control.moveSpeed = 2;
        control.rangeY = 0.5f;
        control.lastMovementIndex = -1;
    }

    static void Fish()
    {
        // The fish is the Player: a 1x1 body that is not kinematic, like the winged player, but
        // driven by FishControl.
        var go = Make("Player", 0, 0, null, "Player");
        Body(go, false);
        Box(go, 1, 1);
        Art(go, "fish");
        go.AddComponent<RotateMe>().speed = 5;
        var fish = go.AddComponent<FishControl>();
        fish.isPlayer = true;
        fish.gravityDown = 6;
        fish.maxDownVel = 4;
        fish.jumpVel = 3;
        fish.speedH = 2;
        fish.smoothVelDown = 3;
        fish.spriteFlipTimerOG = 0.5f;
        fish.flapCDOG = 0.3f;
        // The heart has no body, so its collider belongs to the fish's body. Pairs within one body
        // are skipped, so it never touches the fish's own box.
        Box(Make("Heart", 0, 0, go.transform), 0.5f, 0.5f).gameObject.AddComponent<YouDied>();

        // The shark keeps under the player inside its zone at the bottom of the screen.
        var zone = Make("SharkZone", 0, -7);
        Box(zone, 40, 6, true);
        // This FishControl is not the player's: it gets the tracker's speed and attack timers and
        // leaves isPlayer false.
        var tracker = zone.AddComponent<FishControl>();
        tracker.speed = 3;
        tracker.attackTime = tracker.attackTimeOG = 2;
        // The shark starts at y -9, inside the zone's span of -10 to -4, with a kinematic body.
        var shark = Make("Shark", 0, -9, null, "Shark");
        Body(shark);
        Box(shark, 3, 1.5f);
        Art(shark, "shark");
    }

    static void Colossus()
    {
        cam.gameObject.AddComponent<VignetteAndChromaticAberration>();
        var player = Player(0, 0);
        // A 200-wide floor whose top is at -1.
        Platform("Platform", 0, -1.5f, 200);
        player.flapGripAmount = player.flapGripAmountOG = 5;
        player.gripSpeed = 5;
        player.gripRegenTimer = player.gripRegenTimerOG = 1;
        player.rotationSpeed = 5;
        // The grip meter is shown at half size in the lower right.
        player.gripMeter = Ui<Image>("GripMeter", 15, -8, canvas);
        player.gripMeter.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        player.balloons = Make("Balloons", 0, 1, player.transform).transform;
        // The radar hangs under the balloons and starts inactive.
        player.radarParticles = Make("Radar", 0, 0, player.balloons);
        player.radarParticles.SetActive(false);
        player.ghostBalloons = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Five ghost balloons in a row at x -15, -13, -11, -9 and -7, all hidden at first.
            player.ghostBalloons[i] = Ui<Image>("GhostBalloon" + (i + 1), -15 + 2 * i, -8, canvas).gameObject;
            player.ghostBalloons[i].SetActive(false);
        }
        // Both instruction texts start empty at the canvas middle.
        Label("InstructionsText1", 0, 0, canvas);
        Label("InstructionsText2", 0, 0, canvas);

        // Four rivals and the player make the starting rank 05; the fifth death needs lava, past Colossus2.
        Box(Make("Lava", 40, -0.75f, null, "Lava"), 4, 0.5f, true);
        // The 4 by 0.5 lava at x 40 spans y -1 to -0.5, lying on the floor's top 10 past
        // Colossus2.
        Colossus("Colossus1", -30, 5);
        Colossus("Colossus2", 30, 5);
        Colossus("Colossus3", 0, 30);
        var flyer = Colossus("FlyingColossus", -10, 15);
        // The flyer starts at x -10, between the TurnBack walls at -25 and 5, and drifts by 0.05
        // along x.
        flyer.GetComponent<ColossusControl>().flying = true;
        flyer.GetComponent<GreenBalloonControl>().move = true;
        flyer.GetComponent<GreenBalloonControl>().movement = new Vector3(0.05f, 0, 0);
        Box(Make("TurnBack", -25, 15, null, "FlyingColossusTurnBack"), 1, 10);
        Box(Make("TurnBack", 5, 15, null, "FlyingColossusTurnBack"), 1, 10);
    }

    static GameObject Colossus(string name, float x, float y)
    {
        // Each colossus is tagged Balloon, with a 3x3 solid box for its body and a 20x20 trigger
        // around it.
        var go = Make(name, x, y, null, "Balloon");
        Body(go);
        Box(go, 3, 3);
        Box(go, 20, 20, true);
        Art(go, "colossus");
        go.AddComponent<Animator>();
        // Loop is set after Sound returns, so this tune is not started here, unlike the looping
        // sounds that Sound starts itself.
        Sound(go, "colossalTune").loop = true;
        var control = go.AddComponent<GreenBalloonControl>();
        control.explosionSprite = new Sprite("colossusDead");
        // The blood starts inactive.
        control.bloodSpurtParticles = Make("Blood", 0, 0, go.transform);
        control.bloodSpurtParticles.SetActive(false);
        var colossus = go.AddComponent<ColossusControl>();
        colossus.pop = Clip("pop");
        return go;
    }
}
