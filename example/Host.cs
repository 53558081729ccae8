// The console host: it does the engine's part. It builds the scenes and prefabs in code, loads
// MenuScene, then reads commands, one a line, and runs the frames, until its input ends.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
    public const int LockLayer = 8, HeadLayer = 9, PlayerLayer = 10;

    public static void Main()
    {
        Start();
        Run(Console.In);
    }

    public static void Start()
    {
        Engine.scenes["MenuScene"] = MenuScene;
        Engine.scenes["MapScene"] = MapScene;
        Engine.scenes["MainGameScene"] = MainGameScene;
        Engine.prefabs["[PlayerNew]"] = PlayerPrefab;
        Engine.prefabs["PlayerBullet"] = BulletPrefab;
        Engine.prefabs["HudText"] = () => Add<tk2dTextMesh>("HudText").gameObject;
        Engine.prefabs["[Level1-1]"] = () => Level("[Level1-1]", "1-2");
        Engine.prefabs["[Level1-2]"] = () => Level("[Level1-2]", "1-1");
        Application.LoadLevel("MenuScene");
        Engine.Step();
    }

    public static void Run(TextReader input)
    {
        for (string line; (line = input.ReadLine()) != null;)
        {
            Command(line.Trim().Split(' '));
        }
    }

    /// <summary>A tap holds the button for one frame; press, release and joy take one frame.</summary>
    public static void Command(params string[] words)
    {
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "tap": Hold(arg, true); Engine.Step(); Hold(arg, false); Engine.Step(); break;
            case "press": Hold(arg, true); Engine.Step(); break;
            case "release": Hold(arg, false); Engine.Step(); break;
            case "joy": Object.FindObjectOfType<ETCJoystick>()?.Move(arg == "left" ? -1 : arg == "right" ? 1 : 0); Engine.Step(); break;
            case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "show": Show(); break;
            case "": break;
            default: Console.WriteLine("unknown command"); break;
        }
    }

    /// <summary>A key, a tk2d button, or else the screen's OnClickNAME when pressed.</summary>
    private static void Hold(string name, bool down)
    {
        tk2dButton button = Object.FindObjectsOfType<tk2dButton>().FirstOrDefault(b => b.name == name);
        var screen = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod("OnClick" + name) != null);
        if (Enum.TryParse(name, out KeyCode key)) Engine.Hold(key, down);
        else if (button != null) button.Hold(down);
        else if (down && screen != null) screen.GetType().GetMethod("OnClick" + name).Invoke(screen, null);
        else if (down) Console.WriteLine("no button " + name);
    }

    private static void Show()
    {
        Console.WriteLine("scene " + Engine.scene);
        foreach (var text in Object.FindObjectsOfType<tk2dTextMesh>()) Console.WriteLine($"  {text.name}: {text.text}");
        foreach (var label in Object.FindObjectsOfType<UILabel>()) Console.WriteLine($"  {label.name}: {label.text}");
        foreach (var sprite in Object.FindObjectsOfType<tk2dSprite>()) Console.WriteLine($"  {sprite.name}: {sprite.spriteName}");
        Player player = Object.FindObjectOfType<Player>();
        if (player != null)
            Console.WriteLine($"  player at {player.transform.position}, status {(player.IsBullet() ? 3 : player.IsBig() ? 2 : 1)}, "
                + $"{player.GetComponent<tk2dSpriteAnimator>().clipName}; camera at {SmoothFollow.Instance.transform.position}, background {GameManager.Instance.bg.activeSelf}");
        Console.WriteLine($"saved: lives {GameSharePref.GetLife()}, stage {GameSharePref.GetStage()}, score {GameSharePref.GetScore()}, coins {GameSharePref.GetCoin()}");
    }

    private static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y);
        return go;
    }

    private static T Add<T>(string name) where T : Component
    {
        return Make(name).AddComponent<T>();
    }

    private static GameObject Box(Transform parent, string name, float x, float y, float width, float height, bool trigger = false, string tag = "Untagged")
    {
        var go = Make(name, x, y, parent);
        go.tag = tag;
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return go;
    }

    private static void MenuScene()
    {
        var menu = Add<MenuManager>("MenuManager");
        menu.btnPlay = Add<tk2dButton>("Play");
        menu.btnLeaderboard = Add<tk2dButton>("Leaderboard");
        menu.btnMoreGames = Add<tk2dButton>("MoreGames");
        menu.btnMusic = Add<tk2dButton>("Music");
        menu.btnSound = Add<tk2dButton>("Sound");
        menu.spriteMusic = Add<tk2dSprite>("spriteMusic");
        menu.spriteSound = Add<tk2dSprite>("spriteSound");
        menu.logo = Make("logo").transform;
    }

    private static void MapScene()
    {
        var map = Add<MapManager>("MapManager");
        map.txtScore = Add<UILabel>("txtScore");
        map.txtCoin = Add<UILabel>("txtCoin");
        map.txtWorld = Add<UILabel>("txtWorld");
        map.txtWorldCenter = Add<UILabel>("txtWorldCenter");
        map.txtLife = Add<UILabel>("txtLife");
    }

    private static void MainGameScene()
    {
        var game = Add<GameManager>("GameManager");
        game.bg = Make("bg");
        game.txtScore = Add<tk2dTextMesh>("txtScore");
        game.txtCoin = Add<tk2dTextMesh>("txtCoin");
        game.txtWorld = Add<tk2dTextMesh>("txtWorld");
        game.txtTime = Add<tk2dTextMesh>("txtTime");
        var controls = Add<ControllerManager>("ControllerManager");
        controls.btnLeft = Add<tk2dButton>("Left");
        controls.btnRight = Add<tk2dButton>("Right");
        controls.btnJumpLow = Add<tk2dButton>("JumpLow");
        controls.btnJumpHeight = Add<tk2dButton>("JumpHigh");
        controls.btnFire = Add<tk2dButton>("Fire");
        controls.btnDown = Add<tk2dButton>("Down");
        controls.joyStick = Add<ETCJoystick>("joystick");
        Add<SmoothFollow>("camera");
    }

    private static GameObject PlayerPrefab()
    {
        var go = Box(null, "[PlayerNew]", 0, 0, 0.8f, 1, false, "Player");
        go.layer = PlayerLayer;
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        go.AddComponent<Renderer>();
        go.AddComponent<Animator>();
        go.AddComponent<tk2dSpriteAnimator>();
        go.AddComponent<CharacterController2D>();
        var player = go.AddComponent<Player>();
        player.head = Make("head", 0, 0.5f, go.transform);
        player.gunTip = Make("gunTip", 0.6f, 0, go.transform).transform;
        player.protect = Make("protect", 0, 0, go.transform);
        player.protect.SetActive(false);
        player.layermaskLock = 1 << LockLayer;
        player.layerHeadEnemy = 1 << HeadLayer;
        return go;
    }

    private static GameObject BulletPrefab()
    {
        var go = Box(null, "PlayerBullet", 0, 0, 0.3f, 0.3f, true, "PlayerBullet");
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        go.AddComponent<Bullets>();
        return go;
    }

    /// <summary>A solid pipe standing on bottom, with a mouth on top tagged mouthTag.</summary>
    private static GameObject Pipe(Transform level, float x, float bottom, string mouthTag)
    {
        Box(level, "pipe", x, bottom + 1, 2, 2);
        return Box(level, "mouth", x, bottom + 2.1f, 1.6f, 0.4f, true, mouthTag);
    }

    /// <summary>The ground from x -5 to 90, a pit at 58-61, the underground below 14-36.</summary>
    private static GameObject Level(string name, string next)
    {
        var root = Make(name);
        Transform t = root.transform;
        var level = root.AddComponent<LevelManager>();
        level.checkPoint = Make("checkPoint", 0, 0.5f, t).transform;
        level.time = 300;
        level.levelType = LevelType.Type1;
        var above = Make("CameraPoint1", 0, 3, t).AddComponent<CameraPoint>();
        var below = Make("CameraPoint2", 15, -17, t).AddComponent<CameraPoint>();
        below.bgType = BgType.Dark;

        Box(t, "ground", 26.5f, -0.5f, 63, 1);
        Box(t, "ground", 75.5f, -0.5f, 29, 1);
        Box(t, "wall", -5.5f, 5, 1, 10);
        Box(t, "wall", 90.5f, 5, 1, 10);
        Box(t, "underground", 25, -20.5f, 22, 1);
        Box(t, "wall", 13.5f, -15, 1, 10);
        Box(t, "wall", 36.5f, -15, 1, 10);
        Box(t, "block", 9.5f, 0.5f, 1, 1);
        var down = Pipe(t, 20, 0, "DeepHole").AddComponent<DeepHole>();
        down.outObj = Make("out", 17, -19.5f, t).transform;
        down.pointCamera = below;
        var up = Pipe(t, 30, -20, "DeepHole").AddComponent<DeepHole>();
        up.outObj = Make("out", 32, 2.5f, t).transform;
        up.pointCamera = above;
        Pipe(t, 32, 0, "Untagged");
        Pipe(t, 68, 0, "Respawn").AddComponent<Finish>().stage = next;
        Box(t, "flag", 75, 2, 0.5f, 4, true, "Finish").AddComponent<Finish>().stage = next;

        Box(t, "life", 3, 0.5f, 0.6f, 0.6f, true, "Life").AddComponent<ItemLife>();
        Box(t, "bullet", 5, 0.5f, 0.6f, 0.6f, true, "Bullet").AddComponent<ItemBullet>();
        Box(t, "bullet", 6.5f, 0.5f, 0.6f, 0.6f, true, "Bullet").AddComponent<ItemBullet>();
        var walker = Box(t, "walker", 14, 0.5f, 0.8f, 1, true, "Enemy").AddComponent<EnemyMove>();
        walker.gameObject.AddComponent<CharacterController2D>().platformMask = 1;
        Box(walker.transform, "head", 14, 1.125f, 0.8f, 0.25f, true, "EnemyHead").layer = HeadLayer;
        Pipe(t, 25, 0, "Untagged");
        var plant = Box(t, "plant", 25, 1.5f, 0.8f, 1, true, "Enemy").AddComponent<EnemyMove>();
        plant.enemyType = EnemyType.ByPath;
        plant.speed = 1;
        Box(t, "areaStop", 25, 1.5f, 5, 3, true, "AreaStop").AddComponent<AreaStop>().enemyMove = plant;
        Box(t, "star", 36, 0.5f, 0.6f, 0.6f, true, "Star").AddComponent<ItemStar>();
        Box(t, "trap", 40, 0.25f, 1, 0.5f, true, "Traps");
        var spring = Box(t, "spring", 45, 0.25f, 1, 0.5f, true, "Jump");
        spring.AddComponent<tk2dSpriteAnimator>();
        spring.AddComponent<JumpPop>();
        var platform = Box(t, "lockPlatform", 59.5f, -0.25f, 3, 0.5f, false, "LockPlatform");
        platform.layer = LockLayer;
        platform.AddComponent<PlatformDrop>();
        Box(t, "pit", 59.5f, -4, 3, 2, true, "AreaDie");
        return root;
    }
}
