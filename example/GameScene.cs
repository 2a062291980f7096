// The game's scene, built in code as Unity would load it: each object's fields are set while it is
// inactive, and the objects are then switched on in order, so that each Awake sees its fields. The level
// prefabs are one row of sections with one of each kind of tile and obstacle; the art is blank.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the whole scene in code: Root makes each top-level object inactive and records it, Load
/// fills in the fields, and only at the end of Load are the roots switched on, in the order they
/// were made.
/// </summary>
public static class GameScene
{
    /// <summary>The promoted games, as the game's download of that list would store it.</summary>
    public const string promotedGames = "{\"promoteGs\":[{\"packageName\":\"com.example.skyhop\"},{\"packageName\":\"com.example.tilerun\"}]}";
    /// <summary>
    /// Load makes this many MyLevel entries from one shared level prefab.
    /// </summary>
    public const int levelCount = 5;

    /// <summary>
    /// Holds the roots made during one Load, in creation order. Load activates them in that order
    /// and then clears the list, so the next Load starts empty.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    public static void Load()
    {
        Engine.UnloadScene();
        // Saved before any root is switched on, so the value is already in place when the
        // components first wake.
        CPlayerPrefs.SetString("promoteGs", promotedGames);

        // The tag and position below are set while the camera is still inactive, so they are in
        // place when its components wake.
        GameObject camera = Root("Main Camera", typeof(Camera), typeof(MainCamera), typeof(CameraShake), typeof(BlurOptimized));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 6, -8);
        camera.GetComponent<BlurOptimized>().enabled = false;
        Root("UI Camera", typeof(Camera), typeof(UICamera));

        MonoUtils utils = Root("MonoUtils", typeof(MonoUtils)).GetComponent<MonoUtils>();
        utils.diamondEffect = new GameObject("Diamond Effect") { isPrefab = true };
        utils.itemEffect = new GameObject("Item Effect") { isPrefab = true };
        utils.cannonShootEffect = new GameObject("Missile") { isPrefab = true };
        utils.skyboxes = new[] { new Material { name = "Sky Day" }, new Material { name = "Sky Dusk" } };
        utils.ballNormal = new Material { name = "Ball" };
        utils.ballShield = new Material { name = "Ball Shield" };
        // BuildLevel runs once per Load, and every MyLevel below points at this same prefab
        // object.
        GameObject levelPrefab = BuildLevel();
        utils.myLevels = new MyLevel[levelCount];
        for (int i = 0; i < levelCount; i++)
        {
            // The percent range narrows by 5 at each end per level. For i 0, id 1 gets min 20 and
            // max 60; for i 4, id 5 gets min 40 and max 40.
            utils.myLevels[i] = new MyLevel { id = i + 1, levelPrefab = levelPrefab, levelLength = 135, minPercent = 20 + 5 * i,
                maxPercent = 60 - 5 * i, totalDiamond = 5, ballSpeed = 14 };
        }

        Sound sound = Root("Sound", typeof(AudioSource), typeof(Sound)).GetComponent<Sound>();
        sound.audioSource = sound.GetComponent<AudioSource>();
        // The clips are made from the enum's names in declaration order, so a clip's index equals
        // the enum's int value, which is how Sound.Play and Music.Play index them.
        sound.others = Clips(Enum.GetNames(typeof(Sound.Others)));
        Music music = Root("Music", typeof(AudioSource), typeof(Music)).GetComponent<Music>();
        music.audioSource = music.GetComponent<AudioSource>();
        music.musicClips = Clips(Enum.GetNames(typeof(Music.Type)));

        Toast toast = Root("Toast", typeof(Toast)).GetComponent<Toast>();
        // The panel starts inactive. Toast.ShowMessage turns it on and schedules it off again, and
        // the text sits inside it with the same rectangle.
        toast.panel = Ui("Toast Panel", toast.transform, 540, 300, 600, 100, false);
        toast.messageText = Ui("Toast Text", toast.panel.transform, 540, 300, 600, 100).AddComponent<Text>();

        // These roots need no fields. They only have to wake, which sets their static instance (or
        // EventSystem.current).
        Root("Analytics", typeof(GoogleAnalyticsV3));
        Root("Ads", typeof(UnityAds));
        Root("Job Worker", typeof(JobWorker));
        Root("EventSystem", typeof(EventSystem));

        MainController main = Root("MainController", typeof(MainController)).GetComponent<MainController>();
        main.mainCamera = camera.transform;
        // The controller's own transform is the parent of every screen, label and button below.
        Transform canvas = main.transform;
        // The three screens start inactive; Program.Show reports the first one that is active.
        main.failScreen = Ui("Fail Screen", canvas, 1620, 960, 1080, 1920, false);
        // Label places the text at its parent's position with a zero size.
        main.progressText = Label("Progress", main.failScreen.transform);
        main.failDiamondText = Label("Fail Diamonds", main.failScreen.transform);
        main.playerPercentText = Label("Players", main.failScreen.transform);
        // Program.Show prints this label only while it is active.
        main.playerPercentText.gameObject.SetActive(false);
        main.completeScreen = Ui("Complete Screen", canvas, 1620, 960, 1080, 1920, false);
        main.winDiamondText = Label("Win Diamonds", main.completeScreen.transform);
        main.shopScreen = Ui("Shop Screen", canvas, 1620, 960, 600, 900, false);
        main.installGameButton = Ui("Install Game", main.shopScreen.transform, 1620, 900, 400, 120);
        main.homeButton = Ui("Home", canvas, 100, 1800, 120, 120, false);
        main.removeAd = Ui("Remove Ad", canvas, 980, 1800, 120, 120);
        main.shieldNormal = Ui("Shield", canvas, 100, 120, 120, 120);
        main.shieldText = Label("Shield Count", main.shieldNormal.transform);
        main.shieldAdd = Ui("Add Shield", canvas, 100, 120, 120, 120);
        main.overlayAnim = Ui("Overlay", canvas, 540, 960, 0, 0).AddComponent<Animator>();

        // The ball's centre is 0.5 above y 0, which is the top of the floor tiles.
        GameObject ball = Root("Ball", typeof(Rigidbody), typeof(Collider), typeof(Renderer), typeof(Ball));
        ball.transform.position = new Vector3(0, 0.5f, 0);
        ball.GetComponent<Renderer>().material = utils.ballNormal;

        ThemeChanger theme = Root("Theme", typeof(ThemeChanger)).GetComponent<ThemeChanger>();
        // A single themed material with an empty theme array.
        theme.materials = new[] { new MyMaterial { material = new Material { name = "Tiles" }, themes = new MyTheme[0] } };

        // Activation follows creation order: for example MonoUtils wakes before MainController,
        // and MainController before Ball.
        foreach (GameObject root in roots)
        {
            root.SetActive(true);
        }
        // Clearing here keeps a later Load from activating objects left over from this one.
        roots.Clear();
    }

    static GameObject Root(string name, params Type[] types)
    {
        GameObject go = new GameObject(name);
        // Deactivated before any component is added, so no component wakes before Load has set its
        // fields.
        go.SetActive(false);
        foreach (Type type in types)
        {
            go.AddComponent(type);
        }
        roots.Add(go);
        return go;
    }

    static AudioClip[] Clips(string[] names) => Array.ConvertAll(names, name => new AudioClip { name = name });

    static GameObject Ui(string name, Transform parent, float x, float y, float width, float height, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        // The position is a world position, so x and y are the same whatever the parent.
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
        // A child made active still waits for an inactive ancestor; for example, the labels stay
        // hidden until their screen is shown.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Zero-size text placed at its parent's world position.
    /// </summary>
    static Text Label(string name, Transform parent) => Ui(name, parent, parent.position.x, parent.position.y, 0, 0).AddComponent<Text>();

    // Floor tiles are 6 wide with their top at y 0; the ball rolls at x 0, obstacles stand at the sides.
    static GameObject BuildLevel()
    {
        GameObject level = new GameObject("Level") { isPrefab = true };
        // The first floor runs from z -5 to 10, so there is ground behind the ball's start at z 0.
        // A diamondZ of 0 places no diamond.
        Transform s = Section(level, 0, -5, 6);
        // Sections start every 10 units along z. This one has its floor from 10 to 20 and a
        // diamond at 13.
        s = Section(level, 10, 10, 13);
        Obstacle<Bomb>(s, 2, -3.5f, 16);
        s = Section(level, 20, 20, 23);
        Obstacle<Box>(s, 2, 0.5f, 24).deltaY = 1;
        Obstacle<BoxShooter>(s, -2, 0.5f, 27).deltaY = 1;
        s = Section(level, 30, 30, 33);
        Cannon cannon = Obstacle<Cannon>(s, -2.5f, 0.5f, 35);
        // The muzzle is a child of the cannon, 0.6 ahead of it along z.
        cannon.shootPosition = Part("Muzzle", cannon.transform, new Vector3(-2.5f, 0.5f, 35.6f), Vector3.one).transform;
        Obstacle<Hammer>(s, 2, 0.5f, 38);
        s = Section(level, 40, 40, 43);
        Obstacle<Hammer2>(s, 2, 0.5f, 44);
        Obstacle<MyTree>(s, -2, 0.5f, 47, typeof(Animator));
        Obstacle<Pillar>(s, 2, 0.5f, 49, typeof(Animator));
        s = Section(level, 50, 50);
        Obstacle<Tower>(s, -2, 0.5f, 53, typeof(Animator));
        Obstacle<Weights>(s, 2, 0.5f, 57, typeof(Animator));
        s = Section(level, 60, 60);
        // The tile is 2 wide at x -4.5, so it spans x -5.5 to -3.5, just outside the floor's left
        // edge at -3.
        Part("Moving Tile", s, new Vector3(-4.5f, -0.5f, 65), new Vector3(2, 1, 2), typeof(Collider), typeof(TileMoving))
            .GetComponent<TileMoving>().delta = new Vector3(-2, 0, 0);

        // The floor ends at 78, leaving 78 to 80 for the 2-deep falling tile centred at 79.
        s = Section(level, 70, 70, 0, 78);
        GameObject fall = Part("Falling Tile", s, new Vector3(0, 0, 79), Vector3.one, typeof(TileFall));
        fall.GetComponent<TileFall>().fallSpeed = 10;
        // The tile that does the falling is a child of the TileFall object and is tagged so it can
        // be told apart.
        Part("Tile", fall.transform, new Vector3(0, -0.5f, 79), new Vector3(6, 1, 2), typeof(Collider)).tag = "TileFall";
        // The tire is parented under the falling group, at x 3.5 just past the tile's right edge.
        Obstacle<Tire>(fall.transform, 3.5f, 0.5f, 79);

        // The floor runs from 82 to 90. The two 1-deep drop tiles, centred at 80.5 and 81.5, fill
        // 80 to 82.
        s = Section(level, 80, 82);
        GameObject drop = Part("Drop Tiles", s, new Vector3(0, 0, 81), Vector3.one, typeof(DropTiles));
        for (int i = 0; i < 2; i++)
        {
            Part("Drop Tile", drop.transform, new Vector3(0, -0.5f, 80.5f + i), new Vector3(6, 1, 1), typeof(Collider), typeof(TileDrop)).tag = "TileDrop";
        }

        s = Section(level, 90, 90, 0, 93);
        // The pusher tile is centred at 94, so it spans 93 to 95, right after this section's floor
        // ends at 93.
        GameObject pusher = Tile("Pusher", s, 94, typeof(Pusher));
        pusher.GetComponent<Pusher>().pushHeight = 0.5f;
        pusher.GetComponent<Pusher>().pushTime = 0.3f;

        // A gap at z 105 to 107 that the platform on the left slides into once the ball crosses its Narrow.
        s = Section(level, 100, 100, 0, 105);
        Floor(s, 107, 110);
        // At x -2 and z 106 the 2 by 2 platform spans x -3 to -1 and z 105 to 107, inside the gap.
        Platform platform = Part("Platform", s, new Vector3(-2, -0.5f, 106), new Vector3(2, 1, 2), typeof(Collider), typeof(Platform)).GetComponent<Platform>();
        platform.direction = Platform.MoveDirection.Right;
        platform.radius = -1;
        platform.narrow = Part("Narrow Mark", platform.transform, new Vector3(-2, 0.1f, 106), Vector3.one);
        platform.narrowBright = Part("Narrow Mark Bright", platform.transform, new Vector3(-2, 0.1f, 106), Vector3.one);
        GameObject triggers = Part("Triggers", platform.transform, new Vector3(-2, 0, 102.5f), Vector3.one);
        // The trigger covers the floor's full width of 6 and is 0.5 deep, at z 102.5.
        Trigger("Narrow", triggers.transform, new Vector3(0, 0.5f, 102.5f), new Vector3(6, 1, 0.5f));
        // It stands at x 5, beyond the floor's right edge at x 3.
        Part("Auto Platform", s, new Vector3(5, -0.5f, 108), new Vector3(2, 1, 2), typeof(Collider), typeof(Platform)).GetComponent<Platform>().isAuto = true;

        // The EndTile spans 110 to 112, and this section's floor runs from 112 to 120.
        Tile("EndTile", Section(level, 110, 112), 111);
        Section(level, 120, 120);
        // The portal sits at z 135, which matches each MyLevel's levelLength, inside the last
        // floor from 130 to 140.
        Trigger("Portal", Section(level, 130, 130), new Vector3(0, 0.5f, 135), new Vector3(6, 1, 1)).AddComponent<Portal>();
        return level;
    }

    /// <summary>A section at z with a floor from fromZ to toZ (its end by default) and a diamond at diamondZ.</summary>
    static Transform Section(GameObject level, float z, float fromZ, float diamondZ = 0, float toZ = 0)
    {
        Transform section = Part("Section " + z, level.transform, new Vector3(0, 0, z), Vector3.one).transform;
        // A toZ of 0 means the section's own end. For example, Section(level, 70, 70, 0, 78) ends
        // its floor at 78, while Section(level, 50, 50) ends it at 60.
        Floor(section, fromZ, toZ == 0 ? z + 10 : toZ);
        // A diamondZ of 0 means no diamond, so neither default can be asked for at exactly z 0.
        if (diamondZ != 0)
        {
            Trigger("Diamond", section, new Vector3(0, 0.5f, diamondZ), Vector3.one);
        }
        return section;
    }

    static GameObject Part(string name, Transform parent, Vector3 position, Vector3 scale, params Type[] types)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        go.transform.localScale = scale;
        foreach (Type type in types)
        {
            go.AddComponent(type);
        }
        return go;
    }

    /// <summary>
    /// The floor is centred between the two z values and as deep as their distance. From 107 to 110
    /// that gives a centre of 108.5 and a depth of 3, and y -0.5 with height 1 puts its top at 0.
    /// </summary>
    static void Floor(Transform section, float fromZ, float toZ) =>
        Part("Tile", section, new Vector3(0, -0.5f, (fromZ + toZ) / 2), new Vector3(6, 1, toZ - fromZ), typeof(Collider));

    /// <summary>A 6 by 2 tile, tagged with its name, centred at z.</summary>
    static GameObject Tile(string tag, Transform parent, float z, params System.Type[] types)
    {
        // Any extra components are added by Part before the collider, and the tag repeats the
        // name.
        GameObject tile = Part(tag, parent, new Vector3(0, -0.5f, z), new Vector3(6, 1, 2), types);
        tile.AddComponent<Collider>();
        tile.tag = tag;
        return tile;
    }

    static GameObject Trigger(string tag, Transform parent, Vector3 position, Vector3 scale)
    {
        GameObject trigger = Part(tag, parent, position, scale);
        trigger.AddComponent<Collider>().isTrigger = true;
        trigger.tag = tag;
        return trigger;
    }

    /// <summary>An obstacle on the Item layer: touching it fails the run.</summary>
    static T Obstacle<T>(Transform parent, float x, float y, float z, params Type[] extra) where T : Component
    {
        GameObject go = Part(typeof(T).Name, parent, new Vector3(x, y, z), Vector3.one, extra);
        // NameToLayer gives the same number each time for "Item", so every obstacle shares one
        // layer.
        go.layer = LayerMask.NameToLayer("Item");
        go.AddComponent<Collider>().isTrigger = true;
        // The extra components and the trigger collider are added before T, and the T component is
        // what gets returned.
        return go.AddComponent<T>();
    }
}
