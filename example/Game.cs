// The start: it does the Unity player's part on the engine stand-in (stubs/UnityEngine). It
// builds the two scenes in code out of the game's own components, wired as the inspector would
// wire them, registers them in build order (0 the main menu, 1 the level), then runs the frames
// with the input typed on standard input and prints a status line after each line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Pad = JoyButtonEventFixer.ButtonToUse;

/// <summary>
/// The public fields point at the objects of the level built last; Level reassigns all of them on
/// every load of scene 1, and they keep pointing at the old objects once that scene is dropped, so
/// Status reads them only in scene 1.
/// </summary>
public static class Game
{
    /// <summary>
    /// Layer numbers for bullets, the sonar trigger and the test wall pieces. Level switches off
    /// collisions between pairs of these numbers, so the three must stay distinct.
    /// </summary>
    const int BulletLayer = 8, SonarLayer = 9, WallLayer = 10;

    /// <summary>
    /// Set by Start and read by Level, which runs again on every load of scene 1, so each rebuilt
    /// level gets the same pad choice.
    /// </summary>
    static bool pads;

    // What the level holds, for the status line and the tests.
    public static ShipController Ship;
    public static CannonController Cannon;
    public static SonarControl Sonar;
    public static PlayerController[] Players;
    public static Enemy[] Enemies;
    public static ExplosionControl Explosions;
    public static CameraFollow MainCamera;
    public static CameraController MapCamera;
    public static SeaWaveNormalThing Sea;

    public static void Main(string[] args)
    {
        // Status formats floats through the current culture, so this keeps a dot as the decimal
        // mark on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Any command-line argument equal to pads turns pad input on.
        Start(args.Contains("pads"));
        string line;
        // Stops at the end of input, or after a script has called Application.Quit, which the host
        // exposes as QuitRequested. A status line follows every line read, even one that ran no
        // frames.
        while (!StandInHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Play(line);
            Console.WriteLine(Status());
        }
    }

    // With pads, both players read game pads instead of the keyboard.
    public static void Start(bool withPads = false)
    {
        pads = withPads;
        // Register also sets the clock back to 0 and timeScale to 1, clears the quit flag and
        // empties the input tables, so calling Start again begins afresh.
        StandInHost.Register(MainMenu, Level);
        // Builds the main menu at once and runs Awake on its active scripts; their Start waits for
        // the first frame.
        StandInHost.LoadScene(0);
    }

    // One line: an optional number of frames (default 1), then the inputs held during them, each
    // name or name=value (default 1), _ for a space in a name. A context-menu item's name clicks it.
    public static void Play(string line)
    {
        // A fresh table for each line: any input not named on this line is released, because Hold
        // replaces the whole table. For "5 W Q=0.5", frames is 5 and held becomes {W: 1, Q: 0.5}.
        var held = new Dictionary<string, float>();
        int frames = 1;
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // Underscores become spaces before the split, so Fire_1=0.5 gives the name "Fire 1"
            // and the value 0.5.
            string[] pair = word.Replace('_', ' ').Split('=');
            // Numbers are checked first, so a numeric word is never a name, and a later number
            // overrides an earlier one. A count of 0 or less sets the inputs without running a
            // frame. Menu items are clicked right here, before this line's inputs take hold.
            if (int.TryParse(word, out int n))
                frames = n;
            else if (!StandInHost.ContextMenu(pair[0]))
                held[pair[0]] = pair.Length > 1 ? float.Parse(pair[1], CultureInfo.InvariantCulture) : 1;
        }
        // Every frame of the line sees the same inputs. GetButtonDown is true only in the first of
        // them, because each frame ends by making held the previous table, and it is never true if
        // the previous line held the same name.
        StandInHost.Hold(held);
        // The remaining frames are skipped once a quit is requested.
        for (int i = 0; i < frames && !StandInHost.QuitRequested; i++)
            StandInHost.Run(1);
    }

    public static string Status()
    {
        // Time.time is the host clock: 0.02 per frame at timeScale 1 (50 frames give t=1.00), and
        // it stays frozen while timeScale is 0.
        string status = $"t={Time.time:F2} scene={StandInHost.Scene}";
        // Outside the level only time and scene are shown, because the level fields are unset or
        // belong to a dropped scene.
        if (StandInHost.Scene != 1)
            return status;
        Vector3 p = Ship.transform.position;
        // Position shows only x and z; heading is the yaw from eulerAngles, in 0..360.
        status += $" {GameManager.gm.gameState} ship=({p.x:F1}, {p.z:F1}) heading={Ship.transform.rotation.eulerAngles.y:F0}"
            + $" lives={Ship.lives} enemies={GameManager.gm.enemyCounter.text}"
            + $" P1={Players[0].currentControl} P2={Players[1].currentControl} free={PlayerController.freePanel}";
        // Enemies holds both enemies built for this level, sunk or not. One that tests false is
        // printed as sunk; the others show their state and their distance from the ship.
        foreach (Enemy e in Enemies)
            status += e ? $" {e.name}={e.state}@{Vector3.Distance(e.transform.position, p):F1}" : $" {e.name}=sunk";
        return status;
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", bool active = true)
    {
        // The parent is set before localPosition, so a child lands on its parent's origin and a
        // root lands on the world origin; activity is set last.
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.localPosition = Vector3.zero;
        g.SetActive(active);
        return g;
    }

    static GameObject Place(GameObject g, float x, float z)
    {
        // Sets only local x and z, with y at 0, so the spot is relative to the parent given to
        // Make.
        g.transform.localPosition = new Vector3(x, 0, z);
        return g;
    }

    static Collider Body(GameObject g, float radius, bool trigger = false)
    {
        // Each body has one radius. The collider is returned so a caller can reach its object, as
        // Wall does to set the layer.
        Collider c = g.AddComponent<Collider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// Each call makes a new material, so no two painted objects share one.
    /// </summary>
    static void Paint(GameObject g, Color color) => g.AddComponent<Renderer>().sharedMaterial = new Material { color = color };

    static void MenuButton(string name, Transform menu, UnityAction click, Pad pad)
    {
        // Throughout this file, the first button of a menu takes pad A and the second takes pad B.
        GameObject g = Make(name, menu);
        g.AddComponent<Button>().onClick.AddListener(click);
        g.AddComponent<JoyButtonEventFixer>().buttonToUse = pad;
    }

    // A bullet prefab: kinematic until fired, with its inactive Explosion child and its controller
    // (the player's or the enemies', alike in their parts).
    static GameObject Shell<T>(string tag, GameObject effect) where T : MonoBehaviour, new()
    {
        // Made and then marked a prefab at once, so it never joins the scene; its tag is its name.
        GameObject g = StandInHost.Prefab(Make(tag, null, tag));
        g.layer = BulletLayer;
        g.AddComponent<Rigidbody>().isKinematic = true;
        Body(g, 0.5f);
        // The fields are set by name at run time, so BulletController and EnemyBulletController
        // must both have rigidbody, particles, Explosion and ExplosionEffect, or building the
        // level throws.
        dynamic shot = g.AddComponent<T>();
        shot.rigidbody = g.GetComponent<Rigidbody>();
        shot.particles = g.AddComponent<ParticleSystem>();
        shot.Explosion = Make("Explosion", g.transform, active: false);
        shot.ExplosionEffect = effect;
        return g;
    }

    static void MainMenu()
    {
        // Scene 0 holds one controller and its two buttons, both children of it.
        MainMenuController menu = Make("MainMenu").AddComponent<MainMenuController>();
        MenuButton("Play", menu.transform, menu.LoadLevel, Pad.InpButtonA);
        MenuButton("Quit", menu.transform, menu.Quit, Pad.InpButtonB);
    }

    /// <summary>
    /// Scene 1 is built again on each load of it, so every static field above is replaced at that
    /// point.
    /// </summary>
    static void Level()
    {
        // Bullets neither find nor hit the sonar's trigger, and nor do the test walls.
        Physics.IgnoreLayerCollision(BulletLayer, SonarLayer);
        Physics.IgnoreLayerCollision(WallLayer, SonarLayer);

        // One explosion effect prefab is shared by both kinds of shell; its light_control is given
        // the Light on the same object.
        GameObject effect = StandInHost.Prefab(Make("ExplosionEffect"));
        effect.AddComponent<light_control>().Light = effect.AddComponent<Light>();
        // One tombstone prefab is handed to the DestroyOnShot of both enemies.
        GameObject tombstone = StandInHost.Prefab(Make("Tombstone", null, "Tombstone"));
        GameObject bullet = Shell<BulletController>("Bullet", effect);
        GameObject enemyBullet = Shell<EnemyBulletController>("EnemyBullet", effect);

        GameObject ship = Make("Ship", null, "Ship");
        Body(ship, 2);
        ship.AddComponent<Rigidbody>().drag = 0.5f;
        Ship = ship.AddComponent<ShipController>();
        Ship.movePower = 10;
        Ship.maxSpeed = 5;
        Ship.turnSpeed = 2;
        Ship.regModel = Make("Model", ship.transform);
        Ship.ruinedModel = Make("RuinedModel", ship.transform, active: false);
        Ship.boatBox = Make("BoatBox", ship.transform);
        Paint(Ship.boatBox, Color.white);
        Ship.semiRuinedMaterial = new Material { name = "SemiRuined", color = Color.gray };
        // Range(1, 3) yields 1, 2 and 3, so this makes three images, Heart1 to Heart3, at the root
        // rather than under the ship.
        Ship.hearts = Enumerable.Range(1, 3).Select(i => Make("Heart" + i).AddComponent<Image>()).ToArray();
        // Two trigger spheres centred on the ship, of radius 30 and 15, each tagged with its own
        // name; the shooting sphere lies inside the acquiry sphere.
        Body(Make("AcquiryRange", ship.transform, "AcquiryRange"), 30, true);
        Body(Make("ShootingRange", ship.transform, "ShootingRange"), 15, true);

        // The cannon's up axis, along which its bullets leave, starts on the ship's heading.
        GameObject cannon = Make("Cannon", ship.transform);
        // Euler(90, 0, 0) maps local up (0, 1, 0) to (0, 0, 1), which is the ship's forward at
        // heading 0.
        cannon.transform.localRotation = Quaternion.Euler(90, 0, 0);
        Cannon = cannon.AddComponent<CannonController>();
        Cannon.BulletPrefab = bullet;
        // Three bullets go into the scene now as copies; the cannon holds the prefab itself.
        for (int i = 0; i < 3; i++)
            UnityEngine.Object.Instantiate(bullet);

        GameObject sonar = Make("Sonar", ship.transform);
        Sonar = sonar.AddComponent<SonarControl>();
        Sonar.Sonar = Make("Nova", sonar.transform).AddComponent<Animator>();
        Sonar.LightCone = Make("LightCone", sonar.transform).AddComponent<Animator>();
        Sonar.particles = sonar.AddComponent<ParticleSystem>();
        Sonar.SonarExplosion = sonar.AddComponent<AudioSource>();
        // Starts inactive, as a 40-unit trigger on the layer that Level sets apart from bullets
        // and walls.
        Sonar.SonarDetect = Make("SonarDetect", sonar.transform, active: false);
        Sonar.SonarDetect.layer = SonarLayer;
        Sonar.SonarDetect.AddComponent<SonarImpact>();
        Body(Sonar.SonarDetect, 40, true);

        // One set of icons and one set of panels, shared by both players.
        var icons = new[] { new Sprite { name = "NavIcon" }, new Sprite { name = "SonarIcon" }, new Sprite { name = "AttackIcon" } };
        GameObject[] panels = { Make("NavPanel"), Make("SonarPanel"), Make("ActionPanel") };
        foreach (GameObject panel in panels)
        {
            Paint(panel, Color.gray);
            Make("Label", panel.transform).AddComponent<TextMesh>();
        }
        // P1 comes first, so Players[0] is P1, as Status assumes.
        Players = new[] { PlayerController.PlayerNum.P1, PlayerController.PlayerNum.P2 }.Select(num =>
        {
            PlayerController p = Make(num.ToString(), null, num == PlayerController.PlayerNum.P1 ? Const.P1Tag : Const.P2Tag).AddComponent<PlayerController>();
            p.playerNum = num;
            p.shipScript = Ship;
            p.cannonController = Cannon;
            p.sonarControl = Sonar;
            (p.navIcon, p.sonarIcon, p.attackIcon) = (icons[0], icons[1], icons[2]);
            (p.shipPanel, p.sonarPanel, p.actionPanel) = (panels[0], panels[1], panels[2]);
            p.UIControlDisplay = Make(num + "ControlDisplay").AddComponent<Image>();
            p.testWithPS3Cont = pads;
            return p;
        }).ToArray();

        // The spots are (name, x, z). Enemy1 starts 61.8 from the ship at the origin (sqrt(15² +
        // 60²)) and Enemy2 starts 126.5 away (sqrt(40² + 120²)), both beyond the 30-unit
        // AcquiryRange.
        Enemies = new[] { ("Enemy1", 15f, 60f), ("Enemy2", -40f, 120f) }.Select(spot =>
        {
            GameObject g = Place(Make(spot.Item1, null, "Enemy"), spot.Item2, spot.Item3);
            Body(g, 2);
            Enemy e = g.AddComponent<Enemy>();
            e.rigidbody = g.AddComponent<Rigidbody>();
            e.rigidbody.drag = 1;
            e.Speed = 3;
            e.Ship = ship;
            e.EnemyMesh = Make("Mesh", g.transform);
            e.DetectionOutline = Make("Outline", g.transform).AddComponent<Animator>();
            // destroyThis is the enemy's own object.
            DestroyOnShot kill = g.AddComponent<DestroyOnShot>();
            kill.destroyThis = g;
            kill.minimapTombstone = tombstone;
            GameObject gun = Make("EnemyCannon", g.transform);
            // The same 90-degree tilt as the ship's cannon, so this cannon's up axis lies along
            // the enemy's forward.
            gun.transform.localRotation = Quaternion.Euler(90, 0, 0);
            e.Cannon = gun.AddComponent<EnemyCannon>();
            // The cannon and the enemy point at each other.
            e.Cannon.Owner = e;
            e.Cannon.BulletPrefab = enemyBullet;
            return e;
        }).ToArray();

        GameManager gm = Make("GameManager").AddComponent<GameManager>();
        gm.ship = Ship;
        // Each in-game menu starts inactive; its first button gets the click given, and its second
        // returns to the main menu.
        GameObject GameMenu(string name, string first, UnityAction click)
        {
            GameObject menu = Make(name, null, active: false);
            MenuButton(first, menu.transform, click, Pad.InpButtonA);
            MenuButton("Menu", menu.transform, gm.QuitToMenu, Pad.InpButtonB);
            return menu;
        }
        gm.pauseMenu = GameMenu("PauseMenu", "Resume", gm.Unpause);
        // Game over and game won both offer a restart.
        gm.gameOverMenu = GameMenu("GameOverMenu", "Restart", gm.RestartLevel);
        gm.gameWonMenu = GameMenu("GameWonMenu", "Restart", gm.RestartLevel);
        gm.enemyCounter = Make("EnemyCounter").AddComponent<Text>();

        GameObject camera = Make("MainCamera");
        // Euler(30, 0, 0) turns the camera's forward to (0, -0.5, 0.87), so it looks down and
        // along +z from 10 up and 15 behind the ship's start.
        camera.transform.position = new Vector3(0, 10, -15);
        camera.transform.rotation = Quaternion.Euler(30, 0, 0);
        MainCamera = camera.AddComponent<CameraFollow>();
        MainCamera.target = ship.transform;
        MainCamera.useStartPosition = MainCamera.rotateWithPlayer = true;
        Ship.mainCam = camera;
        GameObject mapCamera = Make("MapCamera");
        mapCamera.transform.position = new Vector3(0, 50, 0);
        MapCamera = mapCamera.AddComponent<CameraController>();
        MapCamera.Player = ship.transform;
        MapCamera.SmoothTime = 0.5f;

        GameObject sea = Make("Sea");
        Paint(sea, Color.white);
        Sea = sea.AddComponent<SeaWaveNormalThing>();
        (Sea.albedoTextureName, Sea.albedoDelta) = ("_MainTex", new Vector2(0.01f, -0.02f));
        (Sea.normalTextureName, Sea.normalDelta) = ("_BumpMap", new Vector2(-0.01f, 0.005f));
        Sea.updateDelta = 0.05f;

        // The explosion test set, away from the play area: two explosions between two walls.
        Explosions = Place(Make("ExplosionTest"), 200, 0).AddComponent<ExplosionControl>();
        // Each blast is an inactive child at the given local z, with radius 8 and force 200.
        GameObject Blast(string name, float z)
        {
            GameObject g = Place(Make(name, Explosions.transform, active: false), 0, z);
            PhysicalExplosion push = g.AddComponent<PhysicalExplosion>();
            push.Radius = 8;
            push.Force = 200;
            return g;
        }
        GameObject Wall(string name, bool active)
        {
            // Both walls stand on the same spot, 4 along x from the test set, and only Wall1 is
            // active at first.
            GameObject wall = Place(Make(name, Explosions.transform, active: active), 4, 0);
            // i runs from -2 to 2, giving pieces at z -4, -2, 0, 2 and 4, each a 0.5-radius body
            // tagged CanDestroy on the wall layer. Centre to centre they lie 4.1 to 8.06 from
            // Explosion1 at z -3, with the piece at z 4 farthest.
            for (int i = -2; i <= 2; i++)
                Body(Place(Make("Piece", wall.transform, "CanDestroy"), 0, 2 * i), 0.5f).gameObject.layer = WallLayer;
            return wall;
        }
        (Explosions.explosion1, Explosions.explosion2) = (Blast("Explosion1", -3), Blast("Explosion2", 3));
        (Explosions.wall1, Explosions.wall2) = (Wall("Wall1", true), Wall("Wall2", false));
    }
}
