/*
 * Runs one play scene of a two-ball game in three modes. Modes 1 and 2 share an endless scoring
 * run, and mode 3 plays a chosen zigzag level. Start restores or creates saved settings in
 * PlayerPrefs, settles the previous run still held in static fields, picks the camera and spawns
 * both balls through load_Level. Other scripts talk to it mostly by setting public static flags,
 * which Update polls each frame and clears once handled, so each flag works as a one-shot request.
 * A one-second repeating timer raises the score, and the score drives the colour cycle and the
 * speed-up timer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
/// <summary>
/// Most state here is static, so it outlives a scene reload. Start therefore resets many flags by
/// hand, and it reads the last run's score before zeroing it.
/// </summary>
public class Manager : MonoBehaviour
{
    public static bool checkUpdate = true;

    public GameObject ballRight;
    public GameObject ballLeft;

    public GameObject colorPicker;
    public GameObject gameoverBox;
    public GameObject videoIcon, videoBox;
    public GameObject powerupBox;
    public GameObject tutToggle;
    public GameObject tutOk;
    public GameObject blobShadowRight, blobShadowLeft;
    public Image imgLeader;
    public Image imgExit;
    public Image imgBalls;
    public Image imgSound;
    public Button btnSound;
    public RectTransform btnTrans;
    public RectTransform btnSoundTrans;
    public RectTransform btnExitTrans;
    public RectTransform btnLeaderBoardTrans;
    public RectTransform btnUpdateTrans;
    public RectTransform btnCancelTrans;
    public RectTransform btnCreditClose;
    public RectTransform btnTutTrans;
    public RectTransform btnVideoTrans;
    public RectTransform btnVideoBox_closeTrans;
    public RectTransform btnHomeTrans;
    public RectTransform btnModeClassicTrans, btnModeStandardTrans;

    /// <summary>
    /// True while a run is live. update_Score and the start check in Update read it, and Revive
    /// sets it again after a game over.
    /// </summary>
    public static bool canPlay;
    public static bool showBridge;
    public static bool showMessage;
    public static bool restart;
    public static bool increaseGoldStones;
    public static bool changeMusicText;
    public static bool updatepresent;
    public static bool notificationShown;
    public static bool destructStoneEnable;
    /// <summary>
    /// Per-tick speed read by other scripts. Start sets 0.15 when the saved mode is 1 and 0.17
    /// otherwise, and increase_Speed raises it in 0.01 steps.
    /// </summary>
    public static float gameSpeed = 0.1f;
    public static bool scoreMultiply;
    public static bool scoremultiplyActive;

    public static string message;
    public List<GameObject> levels = new List<GameObject>();
    public List<GameObject> balls = new List<GameObject>();
    public List<Color> colorsRight = new List<Color>();
    public List<Color> colorsLeft = new List<Color>();
    public List<Color> colorsBG = new List<Color>();
    public List<Color> colorsText = new List<Color>();
    public List<Color> colorsHighScore = new List<Color>();
    public List<Color> colorsCube = new List<Color>();
    //v2.0
    int currentColor = -1;
    /// <summary>
    /// Seconds one colour blend takes; Update adds deltaTime divided by this value to
    /// colorTransitionT.
    /// </summary>
    float colorTransitionDuration = 1.5f;
    /// <summary>
    /// Blend progress from 0 to 1. A value of 1 or more means no blend is running, which is why it
    /// starts at 1.
    /// </summary>
    float colorTransitionT = 1.0f;
    public static bool fallRed = false;
    public static bool fallBlue = false;
    public static string soundText;

    /// <summary>
    /// Score of the current run. It stays set across the scene reload so Start can show and compare
    /// it, and Start then zeroes it.
    /// </summary>
    public static int score;
    public static int goldStones;
    public GameObject info;
    public GameObject objPool;
    public GameObject basicBall;
    public GameObject dotBall;
    public GameObject twoFaceBall;

    public GameObject mainCamera;
    public GameObject crossCamera;
    public GameObject ui;
    public GameObject ticker;
    public GameObject hand;
    public GameObject instruction;
    public GameObject readyText;
    public GameObject LevelupPanel;
    public GameObject levelSelector;
    public GameObject tutZigzagPanel;
    public Material rightMaterial;
    public Material leftMaterial;
    public Material cubeMaterial;
    public AudioSource stoneCollectAudio;
    public AudioSource gameMusic;
    public AudioSource brickBreakAudio;
    public AudioSource brickHitAudio;
    public AudioSource whooshAudio;
    public AudioSource bounceAudio;
    public AudioSource zizagMusic;
    public ParticleSystem bgParticles;
    public Text scoreText;
    public Text highScoreText;
    public Text gStoneText;
    public Text btnSoundText;
    public Text txtInfo;
    public Text txtTap;
    public Text txtGameName;
    public Text scoredText;
    public Animator highScoreAnim;
    public Animator UIAnim;

    int highScore;
    /// <summary>
    /// Cached copy of the saved "sound" key, where 1 means on; every sound and music play checks
    /// it.
    /// </summary>
    int sound;
    int increment;
    /// <summary>
    /// Revive cost shown on the next game-over box. Start sets it to 1, and each game over doubles
    /// it.
    /// </summary>
    int lifeboxRequired;
    float bridgeTickAmount;
    /// <summary>
    /// Score at which update_Score starts the speed-up timer. Classic also uses
    /// secondSpeedIncrement, while insane leaves it at 0 and never checks it.
    /// </summary>
    int firstSpeedIncrement;
    int secondSpeedIncrement;



    public static bool holeBrickRightPassed;
    public static bool holeBrickLeftPassed;
    public static bool hurdleRightPassed;
    public static bool hurdleLeftPassed;

    public static bool stoneDestructActive;
    public static bool bridgeActive;
    public static bool warnBridge;
    public static bool invokeStopBridge;

    public static bool isTutorial;
    public static bool lifeBoxTriggered;
    public static bool creditsOn;
    public static bool videoBoxOn;
    public static bool isInsaneTutorial;
    public static bool isCrossTutorial;

    static bool stopMusic;
    static bool playMusic;

    public static GameObject affectedBall;

    public static float haloTime;    //Halo Time
    public static float bridgeTime;   //Bridge Time
    public static float scoremultiplierTime;
    public static int tutBasicCount;
    public static int lifebox;
    public static int powerupRange;
    public static string videoReward;
    public static string videoImage;
    public static bool showVideoIcon;
    public static bool removeAllBarriers;

    public static bool playBrickBeakingAudio;
    public static bool showPowerupBox;
    public static bool powerUpBoostSuccess;
    public static bool insaneSpeedIncreased;
    public static bool playpowerupSound;

    public static bool playBrickHitSound;
    public static bool playWhoosh;
    public static bool playBounce;
    public static bool startGame;
    public static bool freeAdPlaying;
    public static bool isCrossChallenge_retry;
    /// <summary>
    /// Set true at the end of load_Level.
    /// </summary>
    public static bool levelLoaded;

    /// <summary>
    /// load_Level sets it to 350, raised for zigzag level 2 or higher.
    /// </summary>
    public static float crossChallengeSpeed = 350;

    /// <summary>
    /// The code treats 1 as insane, 2 as classic and any other value as zigzag. Start loads it from
    /// the saved "mode" key.
    /// </summary>
    public static int mode;
    public static int levelFinishedBalls; //Keeps track of number of balls passed in zigzag challenge
    public static int levelToLoad;

    public static bool showGoogle = true;
    public Transform rightFollower;
    public Transform leftFollower;

    public bool freeLifeGiven;
    bool startColorTransition;
    /// <summary>
    /// Countdown that videoTimer lowers by 1000 per call. Start saves it to the "videoInterval" key
    /// when a run has just ended.
    /// </summary>
    public static int videoInterval;

    /// <summary>
    /// Text for the powerup box, chosen in Start from the score threshold the last run passed.
    /// </summary>
    string txtPoweruplimit;

    Animator camAnimator;

    /// <summary>
    /// Runs once per scene load, and its order matters. Defaults for missing keys are written
    /// before the saved mode, lifebox and timer values are read. The last run's score is used for
    /// high score and powerup checks before it is zeroed at the end, because update_Score and
    /// Update's start check expect a run to begin at 0.
    /// </summary>
    void Start()
    {
        blobShadowRight.SetActive(false);
        blobShadowLeft.SetActive(false);

        //reset basic variables
        levelFinishedBalls = 0;
        insaneSpeedIncreased = false;
        stoneDestructActive = false;
        freeAdPlaying = false;
        bridgeActive = false;
        scoremultiplyActive = false;

        // Only ever lowers showGoogle; Update also clears it when a game starts.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            showGoogle = false;
        }

        fallRed = false;
        fallBlue = false;
        lifeboxRequired = 1;
        videoBoxOn = false;
        powerUpBoostSuccess = false;
        showPowerupBox = false;
        scoreMultiply = false;
        scoremultiplyActive = false;

        // This check sees the mode left over from the previous load. The saved mode is only read
        // into the field further down.
        if (mode == 1 || mode == 2)
        {
            camAnimator = Camera.main.GetComponent<Animator>();
        }

        // Relies on the sixth child of the object named Canvas being the update box. That child's
        // active state at load becomes updatepresent.
        GameObject updateBoxTemp = GameObject.Find("Canvas").transform.GetChild(5).gameObject;

        if (updateBoxTemp.activeSelf == true)
        {
            updatepresent = true;
        }
        else
        {
            updatepresent = false;
        }

        increment = 0;
        showBridge = false;

        hurdleLeftPassed = false;
        hurdleRightPassed = false;

        notificationShown = false;

        setFont();   //Sets the fonts of all text components in this scene

        // Picks the base speed from the saved mode rather than the mode field, which still holds
        // the previous load's value at this point.
        if (PlayerPrefs.GetInt("mode") == 1)
        {
            gameSpeed = 0.15f;
        }
        else
        {
            gameSpeed = 0.17f;
        }
        
        bridgeTickAmount = 8;

        //*********************** Keys ************************************

        if (!PlayerPrefs.HasKey("firstTimeInsane"))
        {
            //Runs for the first time
            PlayerPrefs.SetInt("score", 0);
            PlayerPrefs.SetInt("goldStones", 0);
            PlayerPrefs.SetInt("currentBall", 0);
            PlayerPrefs.SetInt("sound", 1);
            PlayerPrefs.SetInt("firstTime", 0);
            PlayerPrefs.SetString("selectedBalls", "0:");
            PlayerPrefs.SetString("username", string.Empty);
            PlayerPrefs.SetFloat("halo", 10);
            PlayerPrefs.SetFloat("bridgeTime", 10);
            PlayerPrefs.SetInt("lifebox", 4);
            PlayerPrefs.SetInt("tutorial", 0);
            PlayerPrefs.SetInt("videoInterval", 5000);
            PlayerPrefs.SetFloat("scoreMultiplierTime", 10);
            PlayerPrefs.SetInt("powerupRange", 0);
            PlayerPrefs.SetInt("mode", 2);
            PlayerPrefs.SetInt("scoreStd", 0);
            PlayerPrefs.SetInt("tutInsane", 0);
            PlayerPrefs.SetInt("firstTimeInsane", 0);
        }

        // A missing firstTimeInsane key marks a fresh install, and the block above writes every
        // core key with defaults, including mode 2, 4 life boxes and a 5000 video interval. Keys
        // added later each get their own HasKey check, so an older save still gains them and
        // existing values are kept.
        if (!PlayerPrefs.HasKey("firstTimeCross"))
            PlayerPrefs.SetInt("firstTimeCross", 0);

        if (!PlayerPrefs.HasKey("tutCross"))
        {
            PlayerPrefs.SetInt("tutCross", 0);
        }

        if (!PlayerPrefs.HasKey("update"))
        {
            PlayerPrefs.SetInt("update", 0);
        }

        if (!PlayerPrefs.HasKey("version"))
        {
            PlayerPrefs.SetString("version", "2.301");
        }

        if (!PlayerPrefs.HasKey("initFB"))
        {
            PlayerPrefs.SetInt("initFB", 0);
        }
        // Any stored version string that differs is replaced, so after Start the key always holds
        // this value.
        if (PlayerPrefs.GetString("version") != "2.301")
        {
            PlayerPrefs.SetString("version", "2.301");
        }

        if (!PlayerPrefs.HasKey("reset"))
        {
            PlayerPrefs.SetInt("reset", 0);
        }
        if (!PlayerPrefs.HasKey("globalMessage"))
        {
            PlayerPrefs.SetString("globalMessage", string.Empty);
        }
        if (!PlayerPrefs.HasKey("usernameResolved"))
            PlayerPrefs.SetInt("usernameResolved", 0);

        if (!PlayerPrefs.HasKey("reviewGiven"))
            PlayerPrefs.SetInt("reviewGiven", 0);
        if (!PlayerPrefs.HasKey("serverRegistered"))
            PlayerPrefs.SetInt("serverRegistered", 0);
        if (!PlayerPrefs.HasKey("userConfig"))
            PlayerPrefs.SetInt("userConfig", 0);

        PlayerPrefs.SetInt("1", 0);
        //*******************************************************************

        mode = PlayerPrefs.GetInt("mode");
        // These saved values become statics that other scripts read; lifebox is read again when
        // the game-over box opens.
        haloTime = PlayerPrefs.GetFloat("halo");
        lifebox = PlayerPrefs.GetInt("lifebox");
        bridgeTime = PlayerPrefs.GetFloat("bridgeTime");
        scoremultiplierTime = PlayerPrefs.GetFloat("scoreMultiplierTime");
        

        // Every load resets both ball materials to the first colour; for zigzag, load_Level then
        // recolours them by level.
        rightMaterial.color = colorsRight[0];
        leftMaterial.color = colorsLeft[0];

        sound = PlayerPrefs.GetInt("sound");

        // Each endless mode keeps its own tutorial key: "tutorial" for classic and "tutInsane" for
        // insane. Zigzag leaves the toggle as it is.
        if (mode == 2)
        {
            if (PlayerPrefs.GetInt("tutorial") == 0)
            {
                tutToggle.GetComponent<Toggle>().isOn = false;
                isTutorial = false;
            }
            else
            {
                tutToggle.GetComponent<Toggle>().isOn = true;
                isTutorial = true;
            }
        }


        if (mode == 1)
        {
            if (PlayerPrefs.GetInt("tutInsane") == 0)
            {
                tutToggle.GetComponent<Toggle>().isOn = false;
                isInsaneTutorial = false;
            }
            else
            {
                tutToggle.GetComponent<Toggle>().isOn = true;
                isInsaneTutorial = true;
            }
        }

        if (sound == 1)
        {
            // Menu music is requested through Music.playMusic only when this is not a zigzag retry
            // and no music is already playing.
            btnSound.image.sprite = Resources.Load("btnSoundOn", typeof(Sprite)) as Sprite;
            //Music and sound
            if (!isCrossChallenge_retry)
            {
                if (!Music.musicPlaying)
                {
                    Music.playMusic = true;
                }
            }
        }
        else
        {
            btnSound.image.sprite = Resources.Load("btnSoundOff", typeof(Sprite)) as Sprite;
        }

        if (mode == 1 || mode == 2)
        {
            RenderSettings.fogStartDistance = 33.1f;
            RenderSettings.fogEndDistance = 51.01f;
        }
        else
        {
            RenderSettings.fogStartDistance = 28.6f;
            RenderSettings.fogEndDistance = 63.7f;
        }

        if (mode == 1 || mode == 2)
        {
            // GameObject.Find returns only active objects, so both cameras must be active in the
            // scene when Start runs, or the second Find returns null.
            GameObject.Find("Main Camera").SetActive(true);
            GameObject.Find("CameraCross").SetActive(false);
        }
        else
        {
            GameObject.Find("Main Camera").SetActive(false);
            GameObject.Find("CameraCross").SetActive(true);
            // On a retry the level selector stays hidden because load_Level runs straight away
            // below.
            if (!isCrossChallenge_retry)
            {
                levelSelector.SetActive(true);
                levelSelector.GetComponent<Animator>().SetInteger("show", 1);
            }
        }

        // Endless modes spawn the balls at once. Zigzag spawns here only on a retry; otherwise
        // Start does not call load_Level, which picks its level from levelToLoad.
        if (mode == 1 || mode == 2)
        {
            load_Level();
        }
        else
        {
            if (isCrossChallenge_retry)
                load_Level();
        }

        // Adds the stones collected in the last run (a static field) to the saved total before
        // saving it below. The Update start block then zeroes the run counter.
        goldStones += PlayerPrefs.GetInt("goldStones");
        gStoneText.text = string.Empty + goldStones;
        //Change text of title bar
        if (mode == 1)
        {
            txtTap.text = "Insane Challenge";
        }
        else
        {
            txtTap.text = "Classic Challenge";
        }
        PlayerPrefs.SetInt("goldStones", goldStones);

        scoreText.text = string.Empty;

        // High score and powerup rewards apply only to endless runs. Each endless mode has its own
        // saved best: "score" for classic and "scoreStd" for insane.
        if (mode != 3)  //Except Zigzag
        {
            if (mode == 2)
            {
                highScore = PlayerPrefs.GetInt("score");
            }
            else
            {
                highScore = PlayerPrefs.GetInt("scoreStd");
            }

            if (mode == 2)
            {
                // A classic player whose best is over 100 speeds up early, at 20 and 40 points;
                // other classic players speed up at 70 and 115. Insane has a single point, 55.
                if (highScore > 100)
                {
                    firstSpeedIncrement = 20;
                    secondSpeedIncrement = 40;
                }
                else
                {
                    firstSpeedIncrement = 70;
                    secondSpeedIncrement = 115;
                }
            }
            else  //insane classic
            {
                firstSpeedIncrement = 55;
            }

            // A score above zero means a run just ended. The video countdown is saved then, with
            // 21000 used once it has reached zero or less.
            if (score > 0)
            {
                if (videoInterval > 0)
                {
                    PlayerPrefs.SetInt("videoInterval", videoInterval);
                }
                else
                {
                    PlayerPrefs.SetInt("videoInterval", 21000);
                }

                // Picks the highest threshold the score passed, skipping any threshold equal to
                // the saved powerupRange. For example, a score of 500 with a saved 0 fails 800 and
                // 650 and then matches 450, so powerupRange becomes 450 and an ad check runs. A
                // score of 40 matches none and leaves txtPoweruplimit unchanged.
                if (score > 800 && PlayerPrefs.GetInt("powerupRange") != 800)
                {
                    txtPoweruplimit = "You scored more than 800!";
                    powerupRange = 800;
                    GameObject.Find("AdManager").GetComponent<Ads>().checkForAd();
                }
                else if (score > 650 && PlayerPrefs.GetInt("powerupRange") != 650)
                {
                    txtPoweruplimit = "You scored more than 650!";
                    powerupRange = 650;
                    GameObject.Find("AdManager").GetComponent<Ads>().checkForAd();
                }
                else if (score > 450 && PlayerPrefs.GetInt("powerupRange") != 450)
                {
                    txtPoweruplimit = "You scored more than 450!";
                    powerupRange = 450;
                    GameObject.Find("AdManager").GetComponent<Ads>().checkForAd();
                }
                else if (score > 350 && PlayerPrefs.GetInt("powerupRange") != 350)
                {
                    txtPoweruplimit = "You scored more than 350!";
                    powerupRange = 350;
                    GameObject.Find("AdManager").GetComponent<Ads>().checkForAd();
                }
                else if (score > 200 && PlayerPrefs.GetInt("powerupRange") != 200)
                {
                    txtPoweruplimit = "You scored more than 200!";
                    powerupRange = 200;
                    GameObject.Find("AdManager").GetComponent<Ads>().checkForAd();
                }
                else if (score > 100 && PlayerPrefs.GetInt("powerupRange") != 100)
                {
                    txtPoweruplimit = "You scored more than 100!";
                    powerupRange = 100;
                    GameObject.Find("AdManager").GetComponent<Ads>().checkForAd();
                }
                else if (score > 50 && PlayerPrefs.GetInt("powerupRange") != 50)
                {
                    txtPoweruplimit = "You scored more than 50!";
                    powerupRange = 50;
                    GameObject.Find("AdManager").GetComponent<Ads>().checkForAd();
                }

                scoredText.text = "You scored " + score;
            }
            else
            {
                // First load with no finished run: the tutorial counter restarts and the video
                // countdown is restored from the save.
                tutBasicCount = 0;
                videoInterval = PlayerPrefs.GetInt("videoInterval");
                scoredText.text = string.Empty;
            }

            highScoreText.text = "High Score " + highScore;

            // A score equal to the best does not count. Any exception from the animator or the
            // leaderboard call is swallowed, but the text and the save written before it stand.
            if (score > highScore)
            {

                try
                {
                    highScoreText.text = "New High Score ";
                    if (mode == 2)
                    {
                        PlayerPrefs.SetInt("score", score);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("scoreStd", score);
                    }
                   
                    highScoreAnim.SetInteger("play", 1);
                    GameObject.Find("Google Play").GetComponent<GPGDemo>().OnAddScoreToLeaderBorad(score);
                }
                catch { }
            }
        }
        else //this is zigzag mode
        {
            scoredText.text = "Zigzag Challenge";
            txtTap.text = "Choose a level to start";
            highScoreText.text = string.Empty;
        }

        // Zeroed only after every use above; Update's start check and update_Score both rely on it
        // starting from 0.
        score = 0;
        // Fires every second from one second after load. update_Score ignores the ticks in zigzag
        // and until canPlay is set.
        InvokeRepeating("update_Score", 1, 1);

        showMessage = false;
        restart = false;
        increaseGoldStones = false;
        changeMusicText = false;
    }

    /// <summary>
    /// Compares the old and new score, so each threshold fires once even when the step is 2.
    /// </summary>
    void update_Score()
    {
        if (mode != 3)
        {
            if (canPlay)
            {
                int lastScore = score;

                if (scoreMultiply)
                {

                    // Under the multiplier the score steps by 2. The checks below fire when the
                    // step reaches or passes their value, so a step of 2 from an odd score counts.
                    score = score + 2;
                }
                else {
                    score++;

                }

                //v2.0
                if (score / 30 > lastScore / 30)
                {
                    if (currentColor <= 9)
                    {
                        currentColor += 1;
                    }
                    else
                    {
                        currentColor = -1;
                    }
                    colorTransitionT = 0;
                }

                // Starts the one-second speed timer, which cancels itself at its cap. In classic
                // the second threshold starts it again for the higher cap.
                if (lastScore < firstSpeedIncrement && score >= firstSpeedIncrement)
                {
                    InvokeRepeating("increase_Speed", 0.2f, 1);
                }

                if (mode == 2)
                {
                    if (lastScore < secondSpeedIncrement && score >= secondSpeedIncrement)
                    {
                        InvokeRepeating("increase_Speed", 0.2f, 1);
                    }
                }

                if (scoreMultiply)
                {
                    // The score turns green while doubling; end_scoreMultiply resets the colour.
                    scoreText.color = new Color32(60, 229, 0, 255);
                    scoreText.text = string.Empty + score + "(+2)";
                }
                else
                {
                    scoreText.text = string.Empty + score;
                }

            }
        }
    }

    /// <summary>
    /// Handles the request flags in a fixed order each frame and clears each one after acting, so
    /// each time another script sets a flag, it is handled once.
    /// </summary>
    void Update()
    {

        if (changeMusicText == true)
        {
            // Reloads the sound setting too, so later plays follow the change and not only the
            // button sprite.
            sound = PlayerPrefs.GetInt("sound");
            if (soundText == "on")
            {
                btnSound.image.sprite = Resources.Load("btnSoundOn", typeof(Sprite)) as Sprite;

            }
            else
            {
                btnSound.image.sprite = Resources.Load("btnSoundOff", typeof(Sprite)) as Sprite;
            }
            changeMusicText = false;
        }

        //Game over - failed case
        if (showMessage)
        {
            // Opens the box once per game over. It shows the saved life box count and the current
            // cost, then doubles the cost for the next game over in this scene: 1, 2, 4 and so on.
            if (!gameoverBox.activeSelf)
            {
                gameoverBox.SetActive(true);
                gameoverBox.GetComponent<Animator>().SetInteger("show", 1);

                Text lifeboxBalance = gameoverBox.transform.GetChild(0).GetChild(0).GetComponent<Text>();

                Text reviveCost = gameoverBox.transform.GetChild(2).GetChild(2).GetComponent<Text>();

                lifebox = PlayerPrefs.GetInt("lifebox");

                lifeboxBalance.text = lifebox.ToString();

                reviveCost.text = lifeboxRequired.ToString();

                lifeboxRequired = lifeboxRequired * 2;   //cost increases for later on
            }

            showMessage = false;
        }


        //Start the game
        if (startGame && !canPlay && score == 0)
        {
            showGoogle = false;
            GameObject loadingObj = GameObject.Find("AdManager").GetComponent<Ads>().loading;
            if (loadingObj.activeSelf == true)
            {
                loadingObj.SetActive(false);
            }

            UIAnim.SetInteger("hide", 1);
            if (levelSelector.activeSelf)
                levelSelector.GetComponent<Animator>().SetInteger("show", 0);
            objPool.SetActive(true);
            ////////////Music//////////////////////
            Music.stopMusic = true;
            if (sound == 1)
            {
                if (mode == 3)
                {
                    zizagMusic.Play();
                }
                else
                {
                    gameMusic.Play();
                }
            }
            bgParticles.Play();
            goldStones = 0;
            gStoneText.text = string.Empty + 0;
            if (mode != 3)
            {
                canPlay = true;
            }
            else
            {
                // With the zigzag tutorial on, the panel is shown instead and canPlay stays false.
                if (isCrossTutorial)
                {
                    tutZigzagPanel.SetActive(true);
                }
                else
                {
                    canPlay = true;
                }
            }

            videoIcon.SetActive(false);
            startGame = false;
        }


        // Adds one stone per request; the collect sound plays through playpowerupSound just below
        // in the same frame.
        if (increaseGoldStones == true)
        {
            goldStones += 1;
            gStoneText.text = string.Empty + goldStones;
            playpowerupSound = true;
            increaseGoldStones = false;
        }


        // Each sound flag restarts its clip if it is still playing, so quick repeats are each
        // heard. The flag is cleared even with sound off, so requests do not pile up.
        if (playpowerupSound == true)
        {
            if (sound == 1)
            {
                if (stoneCollectAudio.isPlaying)
                {
                    stoneCollectAudio.Stop();
                }
                stoneCollectAudio.Play();
            }
            playpowerupSound = false;
        }


        if (playBrickBeakingAudio == true)
        {
            if (sound == 1)
            {
                if (brickBreakAudio.isPlaying)
                {
                    brickBreakAudio.Stop();
                }
                brickBreakAudio.Play();
            }
            playBrickBeakingAudio = false;
        }

        if (playBrickHitSound)
        {
            if (sound == 1)
            {
                if (brickHitAudio.isPlaying)
                {
                    brickHitAudio.Stop();
                }
                brickHitAudio.Play();
            }
            playBrickHitSound = false;
        }

        if (playWhoosh)
        {
            if (sound == 1)
            {
                if (whooshAudio.isPlaying)
                {
                    whooshAudio.Stop();
                }
                whooshAudio.Play();
            }
            playWhoosh = false;
        }

        if (playBounce)
        {
            if (sound == 1)
            {
                if (bounceAudio.isPlaying)
                {
                    bounceAudio.Stop();
                }
                bounceAudio.Play();
            }
            playBounce = false;
        }

        // Reaching the count ends the basic tutorial, shows its OK button and saves the tutorial
        // as done.
        if (tutBasicCount == 12)   //last count value - change withg the tutorial box
        {
            isTutorial = false;
            tutOk.SetActive(true);
            PlayerPrefs.SetInt("tutorial", 0);
            tutBasicCount = 0;
        }
        //v2.0 Color Loop
        if (colorTransitionT < 1)
        {

            // Blends both ball materials from entry currentColor to the next entry. When either
            // index falls outside a colour list, as with currentColor -1, indexing throws and the
            // catch ends the blend by setting colorTransitionT to 1. At 1.5 seconds per blend and
            // 60 frames a second, each frame adds about 0.011.
            try
            {
                rightMaterial.color = Color.Lerp(colorsRight[currentColor], colorsRight[currentColor + 1], colorTransitionT);
                leftMaterial.color = Color.Lerp(colorsLeft[currentColor], colorsLeft[currentColor + 1], colorTransitionT);
                colorTransitionT += Time.deltaTime / colorTransitionDuration;
            }
            catch
            {
                colorTransitionT = 1.0f;
            }
        }

        // Fills and opens the box once per request. The box's child order is fixed: children 0, 1
        // and 2 are the three stone images and child 5 is the limit text. videoImage records which
        // stone is shown.
        if (showPowerupBox && !powerupBox.activeSelf)
        {
            //If powerup box showing
            Text txtPowerupLimit = powerupBox.transform.GetChild(5).gameObject.GetComponent<Text>();
            GameObject powerupDestrictStone = powerupBox.transform.GetChild(0).gameObject;
            GameObject powerupScoreStone = powerupBox.transform.GetChild(1).gameObject;
            GameObject powerupBridgeStone = powerupBox.transform.GetChild(2).gameObject;

            int randomPowerup = UnityEngine.Random.Range(0, 3);//Here we have 3 powers 0,1,2

            if (randomPowerup == 0)
            {
                powerupDestrictStone.SetActive(true);

                videoImage = "destructStone";

                powerupScoreStone.SetActive(false);
                powerupBridgeStone.SetActive(false);
            }
            else if (randomPowerup == 1)
            {
                videoImage = "bridgeStone";

                powerupBridgeStone.SetActive(true);
                powerupScoreStone.SetActive(false);
                powerupDestrictStone.SetActive(false);
            }
            else
            {
                videoImage = "scoreStone";

                powerupScoreStone.SetActive(true);
                powerupBridgeStone.SetActive(false);
                powerupDestrictStone.SetActive(false);
            }

            txtPowerupLimit.text = txtPoweruplimit;

            powerupBox.SetActive(true);
            powerupBox.GetComponent<Animator>().SetInteger("show", 1);
        }

        // Another script reports a taken boost; the box closes and both flags reset.
        if (powerUpBoostSuccess)
        {
            powerupBox.SetActive(false);
            showPowerupBox = false;
            powerUpBoostSuccess = false;
        }

        // When the icon should be hidden but is still active, the video box is marked closed.
        if (!showVideoIcon)
        {
            if (videoIcon.activeSelf)
            {
                videoBoxOn = false;
            }
        }


        // The IsInvoking guard schedules a single end per multiplier, scoremultiplierTime seconds
        // after the first frame that sees the flag; without it, a new Invoke would be queued every
        // frame.
        if (scoreMultiply)
        {
            if (!IsInvoking("end_scoreMultiply"))
            {
                Invoke("end_scoreMultiply", scoremultiplierTime);
            }
        }


        // Same pattern: barriers stay removed for one second after a revive sets the flag.
        if (removeAllBarriers)
        {
            if (!IsInvoking("disableBarrierRemover"))
            {
                Invoke("disableBarrierRemover", 1);
            }
        }

        // On Android the back button arrives as Escape, so it quits the app.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();

        }


        //=================================================================================//

    }

    /// <summary>
    /// Repeats every second once update_Score starts it. Insane climbs from 0.15 to roughly 0.2,
    /// then sets insaneSpeedIncreased and stops.
    /// </summary>
    void increase_Speed()
    {
        if (mode == 2)
        {
            // Classic has two stages. From the first speed-up point, the speed rises from 0.17 to
            // about 0.18. From the second it climbs to about 0.23, one 0.01 step per second.
            if (score < secondSpeedIncrement)
            {
                if (gameSpeed < 0.18f)
                {
                    gameSpeed += 0.01f;
                }
                else
                {
                    CancelInvoke("increase_Speed");
                }

            }
            else
            {
                if (gameSpeed < 0.23f)
                {
                    gameSpeed += 0.01f;
                }
                else
                {
                    CancelInvoke("increase_Speed");
                }

            }
        }
        else
        {
            if (gameSpeed < 0.2f)
            {
                gameSpeed += 0.01f;
            }
            else
            {
                insaneSpeedIncreased = true;
                CancelInvoke("increase_Speed");
            }
        }
    }


    void setFont()
    {
        // FindObjectsOfType returns only active Text components, so only those are passed to
        // FontSetter.
        Text[] allText = FindObjectsOfType(typeof(Text)) as Text[];
        FontSetter.setFont(allText);
    }


    /// <summary>
    /// Each call takes 1000 off the countdown, and only an exact 0 picks a reward, so the default
    /// 5000 fires on the fifth call. The first roll gives a life box reward of 4 on 1, 3 or 6,
    /// three chances in eight. Otherwise the reward is stones: 200 on 1 or 9, 150 on 2 or 7, and 50
    /// for anything else. It then sets showVideoIcon.
    /// </summary>
    public void videoTimer()
    {

        videoInterval = videoInterval - 1000;
        if (videoInterval == 0)
        {
            int number = UnityEngine.Random.Range(0, 8);
            if (number == 6)
            {
                videoReward = "4";
                videoImage = "lifeBoxModel";
            }
            else if (number == 1)
            {
                videoReward = "4";
                videoImage = "lifeBoxModel";

            }
            else if (number == 3)
            {
                videoReward = "4";
                videoImage = "lifeBoxModel";

            }
            else
            {
                number = UnityEngine.Random.Range(0, 10);
                if (number == 1)
                {
                    videoReward = "200";
                }
                else if (number == 9)
                {
                    videoReward = "200";

                }
                else if (number == 7)
                {
                    videoReward = "150";

                }
                else if (number == 2)
                {
                    videoReward = "150";

                }
                else
                {
                    videoReward = "50";
                }
                videoImage = "goldStoneTransparent";
            }
            showVideoIcon = true;
        }
    }

    /// <summary>
    /// Invoked by Update once scoreMultiply is seen; ends the doubling and clears both multiplier
    /// flags.
    /// </summary>
    public void end_scoreMultiply()
    {
        scoreMultiply = false;
        scoremultiplyActive = false;
        scoreText.color = new Color(255, 255, 255);
    }


    /// <summary>
    /// Invoked by Update one second after removeAllBarriers is seen.
    /// </summary>
    void disableBarrierRemover()
    {
        removeAllBarriers = false;
    }




    /// <summary>
    /// Calls a static log method on an Android Java class through Unity's AndroidJavaClass bridge,
    /// which needs an Android device.
    /// </summary>
    void plugin()
    {
        AndroidJavaClass pluginClass = new AndroidJavaClass("com.dalrimex.dualchallenge.Main");
        pluginClass.CallStatic("log", "Hey thaaarrrr!!!");
    }


    /// <summary>
    /// isFree skips the charge. The cost is read back from the game-over text, so it is the value
    /// shown before Update doubled lifeboxRequired; non-numeric text makes int.Parse throw.
    /// </summary>
    public void Revive(bool isFree)
    {
        if (mode != 3)
        {
            Text reviveCost = gameoverBox.transform.GetChild(2).GetChild(2).GetComponent<Text>();
            int cost = int.Parse(reviveCost.text);
            // Saves the current count first, whether or not the revive goes through.
            PlayerPrefs.SetInt("lifebox", lifebox);

            if (!isFree)
            {
                // For example, 3 life boxes at cost 2 leave 1 saved. With 1 box at cost 2, the
                // animator's revive state plays instead and the box stays open.
                if (lifebox >= cost)
                {
                    //has enough funds to revive
                    lifebox -= cost;
                    PlayerPrefs.SetInt("lifebox", lifebox);
                    gameoverBox.SetActive(false);
                    gameoverBox.GetComponent<Animator>().SetInteger("show", 0);

                    //revive
                    showBridge = true;
                    removeAllBarriers = true;

                    canPlay = true;
                    Ball.stopRotation = false;
                    ballRight.transform.position = new Vector3(8.714f, 4.57f, 20.74f);
                    ballLeft.transform.position = new Vector3(4.43f, 4.57f, 20.74f);


                }
                else
                {
                    //Not enaough funds to revive
                    gameoverBox.GetComponent<Animator>().SetInteger("revive", 1);
                }
            }
            else
            {
                gameoverBox.SetActive(false);
                gameoverBox.GetComponent<Animator>().SetInteger("show", 0);

                //revive
                showBridge = true;
                removeAllBarriers = true;

                canPlay = true;
                Ball.stopRotation = false;
                ballRight.transform.position = new Vector3(8.714f, 4.57f, 20.74f);
                ballLeft.transform.position = new Vector3(4.43f, 4.57f, 20.74f);
                // Records that a free revive was given.
                freeLifeGiven = true;
            }
        }
        else
        {
            // Zigzag runs cannot be revived; a toast message says so instead.
            GameObject.Find("Plugin Object").GetComponent<Plugin>().showToast("Revive not available in Zigzag Challenge");
        }
    }

    /// <summary>
    /// Spawns the two balls and, in zigzag, the level itself. It reads mode, sound and levelToLoad,
    /// so these must be set first, as Start does.
    /// </summary>
    public void load_Level()
    {


        // A currentBall above 12 means a free ball, balls[currentBall - 13]; 0 to 12 mean textured
        // balls.
        int currentBall = PlayerPrefs.GetInt("currentBall");

        //Updated speed for cross challenge

        if (levelToLoad >= 3)
        {
            // Level index 0 or 1 gives 350, 2 gives 450, and 3 or more gives 500.
            crossChallengeSpeed = 500;
        }
        else if (levelToLoad > 1)
        {
            crossChallengeSpeed = 450;
        }
        else
        {
            crossChallengeSpeed = 350;
        }

        if (currentBall > 12)  //Free balls
        {
            // For example, 13 spawns balls[0] and 15 spawns balls[2]; no texture is loaded for
            // these.
            ballRight = Instantiate(balls[currentBall - 13]) as GameObject;
            ballLeft = Instantiate(balls[currentBall - 13]) as GameObject;
        }
        else //selectred balls
        {
            // 0 to 7 use the basic ball, 8 to 11 the two-face ball and 12 the dot ball. Each gets
            // the texture named "myball" plus the number, e.g. myball9.
            if (currentBall >= 0 && currentBall <= 7)   //Basic Ball
            {
                ballRight = Instantiate(basicBall) as GameObject;
                ballLeft = Instantiate(basicBall) as GameObject;
            }
            else if (currentBall >= 8 && currentBall <= 11)
            {
                ballRight = Instantiate(twoFaceBall) as GameObject;
                ballLeft = Instantiate(twoFaceBall) as GameObject;

            }
            else
            {
                ballRight = Instantiate(dotBall) as GameObject;
                ballLeft = Instantiate(dotBall) as GameObject;   //Dot ball
            }



            ballRight.GetComponent<Renderer>().material.mainTexture = Resources.Load("myball" + currentBall, typeof(Texture)) as Texture;
            ballLeft.GetComponent<Renderer>().material.mainTexture = Resources.Load("myball" + currentBall, typeof(Texture)) as Texture;

        }

        blobShadowRight.SetActive(true);
        blobShadowLeft.SetActive(true);



        if (mode == 1 || mode == 2)   //Insane and classic
        {

            //just load the initial positin
            ballRight.transform.position = new Vector3(8.714f, 4.57f, 20.74f);
            // Revive uses these same start coordinates.
            ballLeft.transform.position = new Vector3(4.43f, 4.57f, 20.74f);
        }
        else //For zigzag challenge
        {
            // levels[levelToLoad] must exist. Its first child marks the right ball's spawn and its
            // second child the left ball's. Ball colours follow the level index, so colorsRight
            // and colorsLeft need an entry for each level.
            GameObject currentLevel = Instantiate(levels[levelToLoad]) as GameObject;

            Vector3 rightPosition = currentLevel.transform.GetChild(0).position;
            Vector3 leftPosition = currentLevel.transform.GetChild(1).position;
            ballRight.transform.position = rightPosition;
            ballLeft.transform.position = leftPosition;
            ballRight.transform.eulerAngles = new Vector3(0, -42.26f, 0);
            ballLeft.transform.eulerAngles = new Vector3(0, 43.498f, 0);

            rightMaterial.color = colorsRight[levelToLoad];
            leftMaterial.color = colorsLeft[levelToLoad];


            //adjust camera position accrding to mid correspondig levels

            if (levelToLoad > 3)
            {
                // Levels above 3 move the zigzag camera to a different spot.
                crossCamera.transform.localPosition = new Vector3(34.9f, 39.8f, -84.4f);
            }
            else
            {
                crossCamera.transform.localPosition = new Vector3(33.4f, 40.9f, -91.3f);
            }


            // Clears the retry flag so the next scene load shows the level selector again.
            isCrossChallenge_retry = false;

            UIAnim.SetInteger("hide", 1);
            ////////////Music//////////////////////
            Music.stopMusic = true;
            if (sound == 1)
            {
                zizagMusic.Play();
            }

        }

        // The left ball and, when present, its second child both get the PlayerLeft tag.
        if (ballLeft.transform.childCount > 1)
        {
            ballLeft.transform.GetChild(1).gameObject.tag = "PlayerLeft";
        }

        ballLeft.tag = "PlayerLeft";  //assigning left tag for left player
        // Only the right instance keeps its Ball component.
        Destroy(ballLeft.GetComponent<Ball>());

        levelLoaded = true;
    }
}
