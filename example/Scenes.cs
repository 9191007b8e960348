// The game's scenes, built in C# from the fewest objects that the scripts find by name, reach
// through a field, read by child index or instantiate. No art ships: sprites and textures are the
// engine stand-in's blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    /// <summary>
    /// Read only while Game builds scene 0, when it is copied into the Server's baseurl.
    /// </summary>
    public static string serviceUrl;

    /// <summary>
    /// Each index maps to a builder that LoadScene runs. Scene 4 creates no objects and only prints
    /// its marker.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene(0, Game);
        Engine.AddScene(1, Shop);
        Engine.AddScene(2, About);
        Engine.AddScene(3, Pictures);
        Engine.AddScene(4, () => Console.WriteLine("[scene] 4"));
    }

    /// <summary>
    /// The parent is set before localPosition, so the coordinates are relative to it. Activity is
    /// set last, and an object given no tag keeps Untagged. Scripts added later to an inactive
    /// object are not woken until it becomes active.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
            g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        if (tag != null)
            g.tag = tag;
        g.SetActive(active);
        return g;
    }

    static T Add<T>(GameObject g) where T : Component, new() { return g.AddComponent<T>(); }

    static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text t = Add<Text>(Obj(name, parent, active));
        t.text = text;
        return t;
    }

    /// <summary>
    /// Builds a panel that starts inactive unless asked otherwise, with AnimationEvents unless
    /// events is false. The Animator is returned, and callers reach the object through its
    /// gameObject.
    /// </summary>
    static Animator Box(string name, GameObject parent, bool active = false, bool events = true)
    {
        GameObject g = Obj(name, parent, active);
        if (events)
            Add<AnimationEvents>(g);
        return Add<Animator>(g);
    }

    /// <summary>
    /// Gives null when the loaded asset is not a Sprite, because of the as cast.
    /// </summary>
    static Sprite Art(string name) { return Resources.Load(name, typeof(Sprite)) as Sprite; }

    /// <summary>
    /// The object, children included, leaves the scene's object list and never counts as active, so
    /// its scripts do not wake; it serves only as a source for Instantiate.
    /// </summary>
    static GameObject Prefab(string name, string tag = null) { return Engine.Prefab(Obj(name, null, true, tag)); }

    /// <summary>
    /// Every trigger carries a BoxCollider beside its script, so the enter and exit commands find a
    /// collider already there.
    /// </summary>
    static GameObject Trigger<T>(string name, GameObject parent, bool active = true, string tag = null) where T : MonoBehaviour, new()
    {
        GameObject g = Obj(name, parent, active, tag);
        Add<BoxCollider>(g);
        Add<T>(g);
        return g;
    }

    /// <summary>
    /// Each ball is a prefab tagged PlayerRight that carries the renderer, body, collider,
    /// animator, halo and Ball script together.
    /// </summary>
    static GameObject Ball(string name)
    {
        GameObject g = Prefab(name, "PlayerRight");
        Add<Renderer>(g);
        Add<Rigidbody>(g);
        Add<BoxCollider>(g);
        Add<Animator>(g);
        Add<Halo>(g);
        Add<Ball>(g);
        Add<AnimationEvents>(g);
        return g;
    }

    /// <summary>
    /// Names are lane, a space, Brick and the number. Brick("Red", 3) makes "Red Brick3" with a
    /// RedMarker child tagged "Red Instantiate" 12 ahead on z, an inactive Hurdle with its
    /// TopTrigger, a Tut and a TutDouble trigger.
    /// </summary>
    static GameObject Brick(string lane, int number)
    {
        GameObject g = Prefab(lane + " Brick" + number);
        Add<BoxCollider>(g);
        Add<Animator>(g);
        Add<Destroyer>(g).anim = g.GetComponent<Animator>();
        Obj(lane + "Marker", g, true, lane + " Instantiate", 0, 0, 12);
        if (number == 0 || number == 3)
            Add<TopTrigger>(Add<BoxCollider>(Obj("TopTrigger", Trigger<Hurdle>("Hurdle", g, false), true, null, 0, 1.5f)).gameObject);
        if (number == 0)
            Add<TopTrigger>(Add<BoxCollider>(Obj("HolePass", Trigger<Hurdle>("HoleBrick", g, false), true, "holeBrickPass", 0, 1.5f)).gameObject);
        // Bricks 3, 4 and 5 carry an active Tut trigger; only brick 3 adds TutDouble.
        if (number >= 3)
            Trigger<Tutorial>("Tut", g);
        if (number == 3)
            Trigger<Tutorial>("TutDouble", g);
        return g;
    }

    static GameObject Pickup(GameObject g)
    {
        Add<Objects>(g);
        Add<Animator>(g);
        Add<BoxCollider>(g);
        Add<AnimationEvents>(g);
        return g;
    }

    /// <summary>
    /// Makes a root Back object whose Button_Events receives the given inactive Loading object.
    /// </summary>
    static GameObject Back(GameObject loading)
    {
        GameObject back = Obj("Back");
        Add<Button_Events>(back).loading = loading;
        return back;
    }

    /// <summary>
    /// The whole build runs inside LoadScene's hold, so the scripts' Awake and OnEnable come only
    /// after this method returns. The fields assigned below are therefore already set when those
    /// run, whatever order they are assigned in here.
    /// </summary>
    static void Game()
    {
        Console.WriteLine("[scene] 0");
        Add<Plugin>(Obj("Plugin Object"));
        Ads ads = Add<Ads>(Obj("AdManager"));
        GPGDemo gpg = Add<GPGDemo>(Obj("Google Play"));
        GameObject musicObject = Obj("Music");
        Add<Music>(musicObject).music = Add<AudioSource>(musicObject);
        Server server = Add<Server>(Obj("Server"));
        server.baseurl = serviceUrl;
        GameObject managerObject = Obj("Game_Manager");
        Manager manager = Add<Manager>(managerObject);
        Bridge bridge = Add<Bridge>(managerObject);
        bridge.redbrickMaterial = new Material();
        bridge.bluePlatformMaterial = new Material();
        // Each sound is a separate child of Game_Manager with its own AudioSource.
        AudioSource Sound(string name) { return Add<AudioSource>(Obj(name, managerObject)); }
        manager.stoneCollectAudio = Sound("StoneCollect");
        manager.gameMusic = Sound("GameMusic");
        manager.brickBreakAudio = Sound("BrickBreak");
        manager.brickHitAudio = Sound("BrickHit");
        manager.whooshAudio = Sound("Whoosh");
        manager.bounceAudio = Sound("Bounce");
        manager.zizagMusic = Sound("ZigzagMusic");
        manager.bgParticles = Add<ParticleSystem>(Obj("Particles", managerObject));
        manager.rightMaterial = new Material();
        manager.leftMaterial = new Material();
        manager.cubeMaterial = new Material();
        // Builds ten shades per side: i = 0 gives (0, 0, 1) on the right and (1, 0, 0) on the
        // left; i = 9 gives (0, 0.9, 1) and (1, 0.9, 0).
        for (int i = 0; i < 10; i++)
        {
            manager.colorsRight.Add(new Color(0, 0.1f * i, 1));
            manager.colorsLeft.Add(new Color(1, 0.1f * i, 0));
        }

        Trigger<Fall_Trigger>("Jump disabler", null);
        Trigger<Stairs>("Stairs", null);
        GameObject mainCamera = Obj("Main Camera", null, true, "MainCamera", 6.5f, 12, 5);
        Add<Camera>(mainCamera);
        Add<Animator>(mainCamera);
        Pooler pooler = Add<Pooler>(mainCamera);
        pooler.gapValueBrick1 = -12.57f;
        pooler.gapValueBrick2 = -20.5f;
        GameObject rightFollower = Obj("RightFollower", null, true, null, 8.714f, 0.1f, 20.74f);
        GameObject leftFollower = Obj("LeftFollower", null, true, null, 4.43f, 0.1f, 20.74f);
        manager.rightFollower = rightFollower.transform;
        manager.leftFollower = leftFollower.transform;
        manager.mainCamera = mainCamera;
        GameObject crossRig = Obj("CrossRig", null, true, null, 0, 0, -60);
        // The rig receives the RightFollower object itself, while Cam below receives its
        // transform.
        Add<CameraSetter>(crossRig).player = rightFollower;
        manager.crossCamera = Obj("CameraCross", crossRig, true, null, 33.4f, 40.9f, -31.3f);
        Add<Camera>(manager.crossCamera);
        Cam cam = Add<Cam>(manager.crossCamera);
        cam.myPlay = rightFollower.transform;
        cam.myPos = new Vector3(-24.7f, 0, 72);
        Add<Animator>(Obj("bridgeRed", null, true, null, 4.36f, 4.57f, 10));
        Add<Animator>(Obj("bridgeBlue", null, true, null, 8.68f, 4.57f, 10));
        foreach (string lane in new[] { "Blue", "Red" })
            Add<Destroyer>(Add<Animator>(Obj("shatter" + lane + "Brick", null, true, null, -7.1f, 5.445118f, 42.72448f)).gameObject).enabled = false;
        manager.blobShadowRight = Obj("BlobShadowRight");
        manager.blobShadowLeft = Obj("BlobShadowLeft");
        // Spawner is a root, so the position set right after creation is its world position.
        Trigger<Instantiator>("Spawner", null).transform.position = new Vector3(6.5f, 4.57f, 40);
        foreach (string lane in new[] { "Blue", "Red" })
        {
            // Blue sits at x 8.68 and Red at x 4.36, the same x as bridgeBlue and bridgeRed. Each
            // first brick gets the same kind of marker child that a Brick prefab gets.
            GameObject first = Obj("First" + lane + "Brick", null, true, null, lane == "Blue" ? 8.68f : 4.36f, 4.57f, 28);
            Add<BoxCollider>(first);
            Obj(lane + "Marker", first, true, lane + " Instantiate", 0, 0, 12);
        }

        // The pool object starts inactive, so its ObjectPool runs no Awake, Start or Update until
        // something activates it.
        GameObject pool = Obj("ObjectPool", null, false);
        ObjectPool objectPool = Add<ObjectPool>(pool);
        // The prefab order in the list is: Blue bricks 0 to 5 at indexes 0 to 5, Red bricks 0 to 5
        // at 6 to 11, then GoldStone at 12, StoneDestruct at 13, BridgeStone at 14,
        // Score_Multiplier at 15 and LifeBoxParent at 16.
        foreach (string lane in new[] { "Blue", "Red" })
            for (int i = 0; i <= 5; i++)
                objectPool.objectPrefabs.Add(Brick(lane, i));
        // A null tag leaves GoldStone Untagged. Each pickup's Destroyer sits beside its Objects
        // script.
        foreach ((string name, string tag) in new[] { ("GoldStone", null), ("StoneDestruct", "destruct"), ("BridgeStone", "showBridge"), ("Score_Multiplier", "scoreMultiply") })
            objectPool.objectPrefabs.Add(Add<Destroyer>(Pickup(Prefab(name, tag))).gameObject);
        // The Destroyer is on the parent, while the pickup scripts sit on the LifeBox child,
        // beside an inactive TwoUp particle object.
        GameObject lifeBoxParent = Prefab("LifeBoxParent");
        Add<Destroyer>(lifeBoxParent);
        Pickup(Obj("LifeBox", lifeBoxParent));
        Add<ParticleSystem>(Obj("TwoUp", lifeBoxParent, false));
        objectPool.objectPrefabs.Add(lifeBoxParent);
        objectPool.defaultBufferAmount = 8;
        manager.objPool = pool;

        manager.basicBall = Ball("BasicBall");
        manager.twoFaceBall = Ball("TwoFaceBall");
        manager.dotBall = Ball("DotBall");
        for (int i = 0; i < 5; i++)
            manager.balls.Add(Ball("FreeBall" + i));
        // Level i + 1 places its starts and finish by i. Level1 has RightStart at (12, 4.57, 10),
        // LeftStart at (2, 4.57, 10) and Finish at z 120; Level10 has (21, 4.57, 55), (-7, 4.57,
        // 55) and z 300.
        for (int i = 0; i < 10; i++)
        {
            GameObject level = Prefab("Level" + (i + 1));
            Obj("RightStart", level, true, null, 12 + i, 4.57f, 10 + 5 * i);
            Obj("LeftStart", level, true, null, 2 - i, 4.57f, 10 + 5 * i);
            Trigger<LevelFinish>("Finish", level).transform.localPosition = new Vector3(7, 4.57f, 120 + 20 * i);
            Trigger<CrossFaller>("Faller", level).transform.localPosition = new Vector3(7, -5, 60);
            manager.levels.Add(level);
        }

        GameObject insaneTutorial = Obj("InsaneTutorial");
        // The Rigidbody is added through the Test script's gameObject, so both end up on TestBody.
        Add<Test>(Obj("TestBody")).gameObject.AddComponent<Rigidbody>();

        // Canvas: child 2 the transition, child 5 the update box, child 7 the notification.
        GameObject canvas = Obj("Canvas");
        GameObject ui = Obj("UI", canvas);
        Add<AnimationEvents>(ui);
        manager.ui = ui;
        // UI carries both the UIAnim Animator and AnimationEvents on one object.
        manager.UIAnim = Add<Animator>(ui);
        manager.txtTap = Label("Title", ui, "");
        manager.scoredText = Label("Scored", ui, "");
        manager.highScoreText = Label("HighScore", ui, "");
        manager.highScoreAnim = Add<Animator>(manager.highScoreText.gameObject);
        GameObject sound = Obj("Sound", ui);
        Add<Image>(sound);
        manager.btnSound = Add<Button>(sound);
        GameObject tutToggle = Obj("TutToggle", ui);
        Toggle toggle = Add<Toggle>(tutToggle);
        Add<Button_Events>(tutToggle);
        manager.tutToggle = tutToggle;
        ModePanelLoader modes = Add<ModePanelLoader>(Obj("Modes", ui));
        modes.toggle = toggle;
        modes.modes = new List<GameObject>();
        foreach (string mode in new[] { "INSANE", "CLASSIC", "ZIGZAG" })
        {
            GameObject modeButton = Prefab("Mode" + mode);
            Add<Button>(modeButton);
            Label("Label", modeButton, mode);
            modes.modes.Add(modeButton);
        }

        // Children of Canvas get their indexes in creation order. The indexes in the note above
        // hold only while UI, GameOverBox, Transition, PowerupBox, VideoIcon, UpdateBox and
        // VideoBox stay before Notification, so a new child belongs after it.
        Animator gameoverBox = Box("GameOverBox", canvas);
        manager.gameoverBox = gameoverBox.gameObject;
        Label("BalanceText", Obj("Balance", manager.gameoverBox), "");
        Obj("Revive", manager.gameoverBox);
        GameObject cost = Obj("Cost", manager.gameoverBox);
        Obj("CostIcon", cost);
        Obj("CostLabel", cost);
        Label("CostText", cost, "");
        Obj("Retry", manager.gameoverBox);
        Obj("Home", manager.gameoverBox);
        Obj("FreeLife", manager.gameoverBox, false);
        GameObject transition = Obj("Transition", canvas);
        // Unlike GameOverBox, this box and the later update, video, loading, credits, message and
        // review boxes have no AnimationEvents.
        manager.powerupBox = Box("PowerupBox", canvas, false, false).gameObject;
        foreach (string stone in new[] { "destructStone", "scoreStone", "bridgeStone", "PowerupTitle", "PowerupWatch" })
            Obj(stone, manager.powerupBox);
        Label("PowerupLimit", manager.powerupBox, "");
        Add<Button_Events>(Obj("PowerupBoxClose", manager.powerupBox));
        manager.videoIcon = Obj("VideoIcon", canvas, false);
        Animator updateBox = Box("UpdateBox", canvas, false, false);
        Label("UpdateText", updateBox.gameObject, "");
        Animator videoBox = Box("VideoBox", canvas, false, false);
        manager.videoBox = videoBox.gameObject;
        Text videoText = Label("VideoText", manager.videoBox, "");
        Image videoImage = Add<Image>(Obj("VideoImage", manager.videoBox));
        Add<Button_Events>(Obj("VideoBoxClose", manager.videoBox));
        // Notification is the only box that starts active.
        Animator notification = Box("Notification", canvas, true);
        manager.scoreText = Label("Score", canvas, "");
        manager.gStoneText = Label("GoldStones", canvas, "");
        // The same inactive Loading object is handed to Ads here and to Button_Events below.
        ads.confirmBox = Box("ConfirmBox", canvas).gameObject;
        ads.loading = Box("Loading", canvas, false, false).gameObject;
        Animator credits = Box("Credits", canvas, false, false);
        GameObject rank = Obj("Rank", canvas);
        Animator messageBox = Box("MessageBox", canvas, false, false);
        Label("MessageText", messageBox.gameObject, "");
        Animator registerBox = Box("RegisterBox", canvas);
        Animator nameUpdateBox = Box("NameUpdateBox", canvas);
        Animator reviewBox = Box("ReviewBox", canvas, false, false);
        GameObject greeting = Obj("Greeting", canvas, false);
        Label("GreetingText", greeting, "");
        manager.hand = Obj("Hand", canvas, false);
        Add<Image>(manager.hand);
        manager.instruction = Label("Instruction", canvas, "", false).gameObject;
        manager.readyText = Obj("Ready", canvas);
        Add<AnimationEvents>(manager.readyText);
        // The ticker's text starts at 3.
        manager.ticker = Label("Ticker", canvas, "3").gameObject;
        Add<AnimationEvents>(manager.ticker);
        manager.tutOk = Obj("TutOK", canvas, false);
        Add<AnimationEvents>(manager.tutOk);
        manager.LevelupPanel = Box("LevelUp", canvas, false, false).gameObject;
        Animator levelSelector = Box("LevelSelector", canvas);
        manager.levelSelector = levelSelector.gameObject;
        // LevelItem is a prefab with a Button, a Lock image using the lock sprite and a Number
        // label; the Levels script on the level selector receives it.
        GameObject levelItem = Prefab("LevelItem");
        Add<Button>(levelItem);
        Add<Image>(Obj("Lock", levelItem)).sprite = Art("lock");
        Label("Number", levelItem, "");
        Add<Levels>(manager.levelSelector).levelItem = levelItem;
        manager.tutZigzagPanel = Obj("TutZigzag", canvas, false);
        Add<TutZigzag>(Obj("TutZigzagHide", manager.tutZigzagPanel));
        // InsaneTutorial was created earlier as a root and only gets its script here, along with
        // an inactive panel under Canvas.
        Add<InsaneTutorial>(insaneTutorial).tutPanel = Obj("InsaneTutPanel", canvas, false);

        // The Button_Events on Buttons receives references to the boxes built above, so this must
        // come after them.
        GameObject buttons = Obj("Buttons");
        Button_Events events = Add<Button_Events>(buttons);
        Add<Share>(buttons);
        events.loading = ads.loading;
        events.updatePanel = updateBox.gameObject;
        events.rank = rank;
        events.notification = notification.gameObject;
        events.creditBox = credits.gameObject;
        events.anim = credits;
        events.videoBox = manager.videoBox;
        events.Admanager = ads.gameObject;
        events.toggle = toggle;
        events.txtvideo = videoText;
        events.imgVideo = videoImage;

        // GPGDemo writes into the same Text objects that the Manager holds.
        gpg.txt = manager.txtTap;
        gpg.highScoreText = manager.highScoreText;
        gpg.rankMsg = rank;
        // Each of the server's boxes comes with its own Animator, taken from the same Box call.
        server.updateBox = updateBox.gameObject;
        server.animUpdate = updateBox;
        server.messageBox = messageBox.gameObject;
        server.registerBox = registerBox.gameObject;
        server.animNameBox = registerBox;
        server.nameUpdateBox = nameUpdateBox.gameObject;
        server.animNameUpdateBox = nameUpdateBox;
        server.reviewBox = reviewBox.gameObject;
        server.animReviewBox = reviewBox;
        server.greetingBox = greeting;
        // The name fields are the Username and NewUsername children of their boxes, so the type
        // command fills them by those names.
        server.txtUsername = Add<InputField>(Obj("Username", registerBox.gameObject));
        server.txtUpdateUsername = Add<InputField>(Obj("NewUsername", nameUpdateBox.gameObject));
    }

    static void Shop()
    {
        Console.WriteLine("[scene] 1");
        GameObject canvas = Obj("Canvas");
        List_Manager list = Add<List_Manager>(canvas);
        ShopManager shop = Add<ShopManager>(canvas);
        list.contentPanel = Obj("Content", canvas);
        shop.txtGoldStones = Label("Gold", canvas, "");
        shop.notification = Obj("NotEnough", canvas, false);
        // The item's BuyButton has a child Label reading Buy, so a copy of the item in the scene
        // can be pressed with click Buy, and click Buy 2 takes the second copy.
        GameObject item = Prefab("BallItem");
        Add<Animator>(Obj("Preview", item));
        Label("Price", item, "");
        GameObject buy = Obj("BuyButton", item);
        Add<Button>(buy);
        Label("Label", buy, "Buy");
        Add<Image>(Obj("BallImage", item));
        Add<Image>(Obj("Video", item));
        list.listItem = item;
        // AdBall is a root with its own Ads script, separate from the one in scene 0.
        Add<Ads>(Obj("AdBall"));
        Back(Obj("Loading", null, false));
    }

    static void About()
    {
        Console.WriteLine("[scene] 2");
        // The User label is a root, not a child of About.
        Add<About>(Obj("About")).txtUser = Label("User", null, "");
        Back(Obj("Loading", null, false));
    }

    /// <summary>
    /// This scene has no Back object; its Loading object sits inactive under Canvas.
    /// </summary>
    static void Pictures()
    {
        Console.WriteLine("[scene] 3");
        GameObject picture = Obj("Picture");
        Add<Image>(picture).sprite = Art("tut1");
        Add<Button_Events>(picture);
        GameObject canvas = Obj("Canvas");
        foreach (string name in new[] { "Prev", "Next", "Title" })
            Obj(name, canvas);
        Obj("Loading", canvas, false);
    }
}
