// The two scenes that Unity would load from scene files, built in code: only the objects, tags
// and child indices that the scripts look up, wired as the Inspector would. Art is left out. Each
// booth's contents stand in front of the spot and facing that PlayerMovement gives the player
// there, placed so that the scripts' own forces reach them.
using Cydelor.StarPack;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builders that SceneManager calls on load. Every object goes through Make, so its tag, parent,
/// local position and zero starting rotation follow Make's rules.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// These names are shared by the stands under UIRenders and by each player's score texts under
    /// Scores, so a stand and its score text carry the same name.
    /// </summary>
    static readonly string[] Indicators = { "Hammer", "Water", "Ring", "Mole", "Basket" };

    /// <summary>
    /// Program loads scene 0, the menu, first; scene 1 is the fairground.
    /// </summary>
    public static void Register()
    {
        SceneManager.AddScene(0, BuildMenu);
        SceneManager.AddScene(1, BuildFairground);
    }

    public static void BuildMenu()
    {
        var centre = Make("Menu Centre");
        // The camera is tagged MainCamera, the tag that Camera.main searches for. It sits 10 m
        // behind and 2 m above the Menu Centre it turns around.
        var camera = Make("Main Camera", null, V(0, 2, -10), "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<ActivateDepthRendering>();
        camera.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = centre.transform;

        var canvas = Make("Canvas");
        canvas.AddComponent<CanvasFade>();
        var menu = Make("Menu Handler").AddComponent<MenuHandler>();
        // Each button's listener passes the button itself to the handler's OnButtonClick.
        foreach (var name in new[] { "Play", "HowTo", "Rebind" }) MenuButton(name, canvas, menu);
        // Both panels start hidden, each holding its own Back button wired to the same handler.
        menu.Howto = Panel("How To Panel", canvas, menu);
        menu.Controls = Panel("Controls Panel", canvas, menu);

        var firework = Make("Firework");
        firework.AddComponent<ParticleSystem>();
        firework.AddComponent<CFX_AutoStopLoopedEffect>();
        firework.AddComponent<CFX_AutoDestructShuriken>();
        firework.AddComponent<CFX_Demo_Translate>();
        var sparks = Make("Sparks");
        sparks.AddComponent<ParticleSystem>();
        sparks.AddComponent<CFX_Demo_RandomDir>();
        sparks.AddComponent<CFX_Demo_RandomDirectionTranslate>();
        var star = Make("Star");
        star.AddComponent<Spin>();
        star.AddComponent<CFX_AutoRotate>().rotation = V(0, 0, 90);
        var glow = Make("Glow");
        // The Glow's particleconfig gets the ParticleSystem on its own object.
        glow.AddComponent<particleconfig>().particleSystem = glow.AddComponent<ParticleSystem>();
    }

    public static void BuildFairground()
    {
        // Templates for the pellet, ball and ring, handed to their booths by reference rather than
        // placed in the fairground.
        var prefabs = Make("Prefabs");
        var pellet = Make("Pellet", prefabs, default, "MinigameObj");
        pellet.AddComponent<waterPellet>();
        pellet.AddComponent<Rigidbody>();
        Box(pellet, V(0.1f, 0.1f, 0.1f));
        var ball = Make("Ball", prefabs);
        ball.AddComponent<Basketball>();
        ball.AddComponent<Rigidbody>();
        Box(ball, V(0.24f, 0.24f, 0.24f));
        ball.AddComponent<AudioSource>();
        var ring = Make("Ring", prefabs);
        ring.AddComponent<Ring>();
        ring.AddComponent<Rigidbody>();
        Box(ring, V(0.5f, 0.1f, 0.5f));
        ring.AddComponent<AudioSource>();
        // Reaching below the ring, so that it is on a bottle as it lands on one.
        Box(Make("Inner", ring), V(0.5f, 0.4f, 0.5f), true).gameObject.AddComponent<ringcollider>();
        // With this root inactive, the templates below get no OnEnable, Start, FixedUpdate or
        // Update, since the frame loop passes over components that are not active and enabled.
        prefabs.SetActive(false);

        var handler = Make("Game Handler").AddComponent<GameHandler>();
        // The materials are named so that Look can print, in brackets, whichever of them a
        // renderer holds.
        handler.CatAdvantageColor = new Material { name = "Cat" };
        handler.DogAdvantageColor = new Material { name = "Dog" };
        handler.StarterColor = new Material { name = "Starter" };
        // The music starts at build time, before any script's Start runs.
        handler.gameObject.AddComponent<AudioSource>().Play();
        var matchUI = Make("Match UI");
        // The match clock text starts at 02:00. Its Match UI parent is hidden here and handed to
        // the countdown further down.
        handler.timer = Text("Timer", matchUI, "02:00");
        matchUI.SetActive(false);
        var winner = Make("Winner Canvas");
        winner.AddComponent<CanvasFade>();
        var buttonEnable = winner.AddComponent<ButtonEnable>();
        handler.winnerCanvas = winner;
        (handler.P1WinImg = Make("P1 Win", winner)).SetActive(false);
        (handler.P2WinImg = Make("P2 Win", winner)).SetActive(false);
        handler.winnerText = Text("Winner Text", winner);
        buttonEnable.myButton = Make("Menu", winner).AddComponent<Button>();
        // The whole winner canvas, win images included, starts hidden. Its Menu button gets no
        // listener here and is only given to ButtonEnable.
        winner.SetActive(false);

        // The UIRenders root is tagged UIRenders. Each Indicator gets a Stand with a Base and a
        // Light, and the Light is the part with a Renderer.
        var renders = Make("UIRenders", null, default, "UIRenders");
        foreach (var name in Indicators)
        {
            var stand = Make("Stand", Make(name, renders));
            Make("Base", stand);
            Make("Light", stand).AddComponent<Renderer>();
        }

        var countdown = Make("Countdown").AddComponent<CountdownManager>();
        countdown.countdownText = Text("Countdown Text", countdown.gameObject);
        // The two players stand 4 m apart on x at the same height. Only Player 1's camera is
        // tagged MainCamera, so Camera.main resolves to it.
        countdown.player = Player<PlayerMovement>("Player", V(10, 3.3f, 13), "MainCamera", "P1 Timer", "Cat UI", handler);
        countdown.player2 = Player<Player2Movement>("Player2", V(14, 3.3f, 13), null, "P2 Timer", "Dog UI", handler);
        countdown.UI = matchUI;
        countdown.gameHandler = handler;

        HammerBooth();
        WaterBooth(pellet);
        BasketballBooth(ball);
        MoleBooth();
        RingTossBooth(ring);
    }

    /// <summary>
    /// Builds a player of either movement type (body, camera, skeleton parts, its own timer and
    /// score UI), then fills the movement script's fields.
    /// </summary>
    static T Player<T>(string tag, Vector3 at, string cameraTag, string timerName, string uiName, GameHandler handler) where T : MonoBehaviour
    {
        var player = Make(tag, null, at, tag);
        // Gravity is off on the player's body, and the 1 by 2 by 1 box is its collider.
        player.AddComponent<Rigidbody>().useGravity = false;
        Box(player, V(1, 2, 1));
        player.AddComponent<Animator>();
        // The camera sits 2 m up and 3 m along the player's local z. Player 2 passes a null tag,
        // which leaves its camera untagged.
        var camera = Make("Camera", player, V(0, 2, 3), cameraTag).AddComponent<Camera>();
        var skeleton = Make("Armature", Make("Model", player));
        Make("Hips", skeleton);
        Make("Spine", skeleton);
        // The crown starts hidden under the head.
        Make("Crown", Make("Head", skeleton)).SetActive(false);

        // The timer object sits at the scene root, not under the player, and starts inactive.
        var timer = Make(timerName).AddComponent<MinigameTimer>();
        timer.timerText = timer.gameObject.AddComponent<TextMeshProUGUI>();
        timer.gameObject.SetActive(false);
        var ui = Make(uiName);
        var scores = Make("Scores", ui);
        // One text reading "0" for each Indicator name.
        foreach (var name in Indicators) Text(name, scores, "0");

        // The fields are set through dynamic, so both movement types need reachable fields of
        // exactly these names; a missing one throws only when this runs. Player 2's Dog UI also
        // goes into the field named CatUI.
        dynamic movement = player.AddComponent<T>();
        movement.cameraTransform = camera.transform;
        movement.maincam = camera;
        movement.minigameTimer = timer;
        movement.ghandler = handler;
        movement.CatUI = ui;
        return movement;
    }

    static void HammerBooth()
    {
        // The facing is in degrees about the vertical and is fed to Ahead and CameraSpot, so the
        // mallet, tower and camera line up with the player's spot.
        const float facing = 346;
        var booth = Booth("Hammer", V(15.334f, 3.265f, -1.788f), out var ui);
        booth.AddComponent<HammerMinigame>().UI = ui;
        booth.AddComponent<AudioSource>();
        booth.AddComponent<AudioSource>();
        // The mallet stands 1.5 m ahead and the tower 3 m ahead, both at the spot's height.
        Make("Mallet", booth, Ahead(facing, 1.5f, 0));
        var tower = Make("Tower", booth, Ahead(facing, 3, 0));
        foreach (var part in new[] { "Base", "Pole", "Bell" }) Make(part, tower);
        var hit = Make("Hit", tower);
        hit.AddComponent<ParticleSystem>();
        hit.transform.localScale = V(0.1f, 0.1f, 0.1f);
        // The camera spot is handed to the entrance handler, not to the minigame.
        Entrance(booth, "Hammer").cameraPos = CameraSpot(booth, facing);
        Make("Particles", booth);
    }

    // The gun, above the player, lobs its pellets (10 m/s) down onto the Target's top, so that they
    // rest there as the Target swings to and fro: the Board sits inside the Target's box, so that
    // Target's bounds checks swing it in place.
    static void WaterBooth(GameObject pellet)
    {
        const float facing = 56;
        var booth = Booth("Watergun", V(-0.6f, 3.393f, 1.004f), out var ui);
        var game = booth.AddComponent<WaterMinigame>();
        booth.AddComponent<AudioSource>();
        game.UI = ui;
        game.waterPellet = pellet;
        // The gun is 1.7 m ahead and 1.5 m up, pitched 30 degrees down along the facing. Its Spawn
        // point sits 0.3 m out along the gun's own forward axis.
        var gun = Make("Water Gun", booth, Ahead(facing, 1.7f, 1.5f));
        gun.transform.rotation = Quaternion.Euler(30, facing, 0);
        game.waterSpawn = Make("Spawn", gun, V(0, 0, 0.3f)).transform;
        // The Target hangs under a Targets group, while the Board, made at the same spot below, is
        // a direct child of the booth.
        var target = Make("Target", Make("Targets", booth), Ahead(facing, 2.97f, 0.2f));
        Box(target, V(1, 1, 1));
        var mover = target.AddComponent<Target>();
        Entrance(booth, "Watergun").cameraPos = CameraSpot(booth, facing);
        Make("Particles", booth);
        mover.board = Make("Board", booth, Ahead(facing, 2.97f, 0.2f));
        Box(mover.board, V(0.8f, 0.8f, 0.8f));
    }

    // The arrow starts 45 degrees up; held Power for a second throws at about 9 m/s, whose arc
    // passes through the hoop 6 m on and lands on the floor beyond.
    static void BasketballBooth(GameObject ball)
    {
        const float facing = 244.599f;
        var booth = Booth("Basketball", V(24.2318f, 3.41086f, 19.8987f), out var ui);
        var game = booth.AddComponent<BasketBallMinigame>();
        game.UI = ui;
        game.basketBall = ball;
        // The Ball Spot is 1.2 m ahead and 0.5 m down, turned to the facing.
        Make("Ball Spot", booth, Ahead(facing, 1.2f, -0.5f)).transform.rotation = Quaternion.Euler(0, facing, 0);
        // At 7.2 m ahead, the hoop is 6 m past the Ball Spot and 2.64 m above it (2.14 minus
        // -0.5), shifted 0.2 m to the right.
        var hoop = Make("Hoop", booth, Ahead(facing, 7.2f, 2.14f, 0.2f));
        Box(hoop, V(1, 1, 1), true);
        hoop.AddComponent<HoopScore>().swish = hoop.AddComponent<AudioSource>();
        Entrance(booth, "Basketball").cameraPos = CameraSpot(booth, facing);
        Make("Arrow", booth).transform.rotation = Quaternion.Euler(-45, facing, 0);
        Make("Particles", booth);
        // A floor tagged Terrain: a 12 by 12 m slab 2 m down, reaching from 2 m to 14 m ahead,
        // under the hoop and past it.
        Box(Make("Floor", booth, Ahead(facing, 8, -2), "Terrain"), V(12, 0.2f, 12));
    }

    // Three holes 2 m in front; the hammer starts between the player and the middle one.
    static void MoleBooth()
    {
        var booth = Booth("Mole", V(14.062f, 3.39f, 28.527f), out var ui);
        booth.AddComponent<MoleMinigame>().UI = ui;
        var holes = Make("Holes", booth);
        // With i at -1, 0 and 1, the holes sit at x of -1.2, 0 and 1.2 m, 2 m along -z and 0.5 m
        // down.
        for (int i = -1; i <= 1; i++)
        {
            var hole = Make("Hole", holes, V(1.2f * i, -0.5f, -2));
            hole.AddComponent<MoleObject>();
            hole.AddComponent<AudioSource>();
            Box(hole, V(0.6f, 0.6f, 0.6f), true);
            Make("Mole", hole);
            Make("Rim", hole);
            Make("Burst", hole).AddComponent<ParticleSystem>();
        }
        // Ahead(188, -2, 2) gives about (0.28, 2, 1.98), behind the holes. The holes and hammer
        // use plain -z offsets, close to that facing, instead of Ahead.
        var spot = CameraSpot(booth, 188);
        Entrance(booth, "Mole").cameraPos = spot;
        // The hammer is tagged MinigameObj like the pellet and the bottles, with gravity off.
        var hammer = Make("Hammer", booth, V(0, -0.4f, -1.2f), "MinigameObj");
        hammer.AddComponent<Rigidbody>().useGravity = false;
        Box(hammer, V(0.3f, 0.3f, 0.3f));
        Make("Particles", booth);
    }

    // A throw at the starting aim (2 m/s on, 5 m/s up) lands on the first bottle; more Power
    // reaches the others.
    static void RingTossBooth(GameObject ring)
    {
        const float facing = 150;
        var booth = Booth("RingToss", V(2.367f, 3.393f, 27.404f), out var ui);
        var game = booth.AddComponent<RingTossMinigame>();
        booth.AddComponent<AudioSource>();
        game.UI = ui;
        game.ringObj = ring;
        Make("Ring Spot", booth, Ahead(facing, 1.2f, 0.5f));
        var bottles = Make("Bottles", booth);
        // The bottles stand 1 m apart at 3.55, 4.55 and 5.55 m, which is 2.35 to 4.35 m past the
        // Ring Spot. Each 1 m box is centred 1 m down, so its top is 1 m below the Ring Spot.
        foreach (var distance in new[] { 3.55f, 4.55f, 5.55f })
            Box(Make("Bottle", bottles, Ahead(facing, distance, -1), "MinigameObj"), V(0.3f, 1, 0.3f));
        Entrance(booth, "RingToss").cameraPos = CameraSpot(booth, facing);
        // The Arrow shares the Ring Spot's position and starts level, turned only by the facing.
        Make("Arrow", booth, Ahead(facing, 1.2f, 0.5f)).transform.rotation = Quaternion.Euler(0, facing, 0);
        Make("Particles", booth);
    }

    // A booth's root, at the player's spot, and its "<name> UI" with P1's and P2's score texts.
    static GameObject Booth(string name, Vector3 at, out GameObject ui)
    {
        // The UI is made before the root, at the scene root and not under the booth.
        ui = Make(name + " UI");
        foreach (var player in new[] { "P1", "P2" })
        {
            var panel = Make(player, ui);
            Text("Label", panel, player);
            Text("Score", panel, "0");
        }
        // The root is tagged Minigame and keeps zero rotation, so Ahead applies the facing to each
        // child's offset instead.
        return Make(name, null, at, "Minigame");
    }

    static EntranceColliderHandler Entrance(GameObject booth, string minigame)
    {
        var entrance = Make("Entrance", booth);
        // A 3 m trigger cube centred on the booth root. Each call here passes the booth's own name
        // as the Minigame string.
        Box(entrance, V(3, 3, 3), true);
        var handler = entrance.AddComponent<EntranceColliderHandler>();
        handler.Minigame = minigame;
        return handler;
    }

    static Transform CameraSpot(GameObject booth, float facing)
    {
        // The camera spot is 2 m behind and 2 m above the player's spot, pitched 20 degrees down
        // and tagged MinigameCam.
        var spot = Make("Camera Spot", booth, Ahead(facing, -2, 2), "MinigameCam");
        spot.transform.rotation = Quaternion.Euler(20, facing, 0);
        return spot.transform;
    }

    // d metres ahead of a booth's spot along its facing, up metres up and side metres to the right.
    static Vector3 Ahead(float facing, float d, float up, float side = 0) => Quaternion.Euler(0, facing, 0) * V(side, up, d);

    static void MenuButton(string name, GameObject parent, MenuHandler menu)
    {
        var button = Make(name, parent).AddComponent<Button>();
        // The lambda captures this button, so each click passes its own Button to OnButtonClick.
        button.onClick.AddListener(() => menu.OnButtonClick(button));
    }

    static GameObject Panel(string name, GameObject canvas, MenuHandler menu)
    {
        var panel = Make(name, canvas);
        MenuButton("Back", panel, menu);
        panel.SetActive(false);
        return panel;
    }

    static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
    {
        var label = Make(name, parent).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static BoxCollider Box(GameObject gameObject, Vector3 size, bool trigger = false)
    {
        var box = gameObject.AddComponent<BoxCollider>();
        box.size = size;
        // Boxes are solid unless a caller asks for a trigger.
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Make(string name, GameObject parent = null, Vector3 at = default, string tag = null)
    {
        var gameObject = new GameObject(name);
        if (tag != null) gameObject.tag = tag;
        // Parenting comes before positioning, so at is local to the parent, or a world position
        // when parent is null.
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.localPosition = at;
        // Rotation always starts at zero; callers that need a facing set the rotation afterwards.
        gameObject.transform.localEulerAngles = Vector3.zero;
        return gameObject;
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
}
