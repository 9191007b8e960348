/*
 * Loads and shows AdMob rewarded videos and a banner, and turns each reward into game state kept
 * in PlayerPrefs and in static fields of Manager. Start initializes the SDK, takes the shared
 * video instance and loads the free gold-stone video, then checks the connection; when online,
 * checkIfAdReady runs Initialize, which starts the per-second videoTimer countdown. checkForAd,
 * checkForFreeAd and getFreeLifeAd each load a different ad unit into that same instance and swap
 * which callbacks get its events, so the most recent load decides what a reward grants. ShowAd,
 * showFreeAd and showFreeLife only play whatever is loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class Ads : MonoBehaviour
{
    public Text txtTest;

    /// <summary>
    /// Static, so one value is shared by every Ads object and kept across scene loads; Start clears
    /// it and only onFreeAdLoaded sets it.
    /// </summary>
    public static bool adReady = false;

    public GameObject confirmBox;
    public GameObject loading;

    /// <summary>
    /// Written only by checkForInternet, which Start calls once, so a connection gained or lost
    /// later does not change it.
    /// </summary>
    private bool isConnected;
	
    /// <summary>
    /// Keeps checkIfAdReady from running Initialize a second time, which would schedule another
    /// repeating videoTimer and speed up the countdown.
    /// </summary>
    private bool isInitialized;
    /// <summary>
    /// Cleared on each checkForAd load and set by onAdRewarded on the AdManager object; onAdClosed
    /// reads it to decide whether the confirmation box opens.
    /// </summary>
    private bool rewarded;

    private bool freeAdRewarded;

    private RewardBasedVideoAd rewardBasedVideo;
    private RewardBasedVideoAd freeRewardVideo;

    private string appId = "YOUR_ADMOB_APP_ID";

    private BannerView bannerView;

    private bool isBooster = true;
    // Use this for initialization
    void Start()
    {
        // Cleared here because a static field still holds the value from an earlier scene.
        adReady = false;
        MobileAds.Initialize(appId);
        // The SDK hands back one shared object, so every load and Show in this class acts on the
        // same video.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Runs before checkForInternet, so it does its own reachability test and does not depend
        // on isConnected.
        checkForFreeAd();
        // Initialize, which starts the video countdown, runs once the connection is confirmed.
        checkForInternet();
        // If offline, nothing happens here and no retry is scheduled, because the repeating calls
        // are only set up inside Initialize.
        checkIfAdReady();
    }

    void Initialize()
    {
        try
        {
            if (gameObject.name == "AdBall")
            {
            }
            else
            {
                // First tick after one second, then one per second; each tick takes 1000 off
                // Manager.videoInterval.
                InvokeRepeating("videoTimer", 1.0f, 1.0f);
            }

            // An entry "1" in selectedBalls (ids each ended by ':') marks the ad ball as owned, so
            // polling runs only while it is locked.
            if (gameObject.name == "AdBall" && !(":" + PlayerPrefs.GetString("selectedBalls")).Contains(":1:"))
            {
                InvokeRepeating("checkIfAdReady", 2.0f, 1.0f); //we can't show the ad for the ad ball without the user having watched an ad
                                                               // in order to get the prize

            }


            // Set only after both schedules, so a UnityException thrown above leaves it false and
            // a later checkIfAdReady call runs Initialize again.
            isInitialized = true;
        }
        catch (UnityEngine.UnityException)
        {
        }
    }

    public void checkIfAdReady()
    {
        try
        {
            if (isConnected)
            {

                if (!isInitialized)
                {
                    Initialize();

                }

                try
                {
                    // A missing Canvas or List_Manager makes these calls throw, and the empty
                    // catch lets checkIfAdReady carry on to its CancelInvoke.
                    GameObject.Find("Canvas").GetComponent<List_Manager>().reset_list();
                    GameObject.Find("Canvas").GetComponent<List_Manager>().populate_List();

                }
                catch
                {

                }

                CancelInvoke("checkIfAdReady");
            }
        }
        catch (UnityEngine.UnityException ex)
        {
            Debug.Log("Error from UnityAds( checkIfAdReady()): " + ex);

        }
    }

    public void ShowAd()
    {
        try
        {
            // Plays the video from the most recent load, and the rewards go to the handlers that
            // load attached.
            rewardBasedVideo.Show();

            
        }
        catch (UnityEngine.UnityException ex)
        {
            Debug.Log("Error from UnityAds( showAd(): " + ex);

        }
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void checkForAd()
    {
        // Only NotReachable skips the load; carrier or Wi-Fi reachability counts as online even if
        // the request later fails.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            //if no internet is available donot try to load ad

        }
        else
        {
            string adUnitId = "YOUR_BALL_AD_UNIT_ID"; //ball
            
            // An empty request with no targeting; the same form is used by every load in this
            // class.
            AdRequest request = new AdRequest.Builder().Build();
            // RewardBasedVideoAd.Instance is one shared object. This load replaces any video
            // requested elsewhere in this class, so the handlers of that video are taken off
            // before this one's are added.
            rewardBasedVideo.LoadAd(request, adUnitId);

            //ads reward handler
            rewarded = false;

            // Handlers are swapped right after LoadAd, so an event raised before this line would
            // reach the previous set.
            removeHandlers();
            rewardBasedVideo.OnAdRewarded += onAdRewarded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdClosed += onAdClosed;
            rewardBasedVideo.OnAdLoaded += onAdLoaded;
        }
    }

    private void checkForFreeAd()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            //if no internet is available donot try to load ad

        }
        else
        {
            string adUnitId = "YOUR_FREE_GOLD_AD_UNIT_ID"; //free 25 gold Stones
            AdRequest request = new AdRequest.Builder().Build();
            // Replaces any video loaded by checkForAd or getFreeLifeAd in the shared instance.
            rewardBasedVideo.LoadAd(request, adUnitId);

            removeHandlers();
            rewardBasedVideo.OnAdRewarded += onFreeAdRewarded;
            rewardBasedVideo.OnAdClosed += onFreeAdClosed;
            rewardBasedVideo.OnAdLoaded += onFreeAdLoaded;

            rewardBasedVideo.OnAdFailedToLoad += onFreeAdFailed;

        }
    }

    public void onFreeAdFailed(object sender, AdFailedToLoadEventArgs args)
    {
        // Only logs; nothing reloads the free video after a failure.
        Debug.Log("failed to load ad...." + args.Message + ": " + args);
    }

    // The shared video instance outlives this object, so every handler it was given is taken off
    // before another load and when the object goes.
    void removeHandlers()
    {
        // Removing a delegate that is not attached leaves an event unchanged, so this can run
        // whichever set is attached.
        rewardBasedVideo.OnAdRewarded -= onAdRewarded;
        rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdClosed -= onAdClosed;
        rewardBasedVideo.OnAdLoaded -= onAdLoaded;
        rewardBasedVideo.OnAdRewarded -= onFreeAdRewarded;
        rewardBasedVideo.OnAdClosed -= onFreeAdClosed;
        rewardBasedVideo.OnAdLoaded -= onFreeAdLoaded;
        rewardBasedVideo.OnAdFailedToLoad -= onFreeAdFailed;
        rewardBasedVideo.OnAdRewarded -= onFreeLifeRewarded;
        rewardBasedVideo.OnAdLoaded -= onFreeLifeLoaded;
    }

    void OnDestroy()
    {
        removeHandlers();
    }

    public void RequestBanner()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            //if no internet is available donot try to load ad

        }
        else
        {

            string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

            // Each call builds a new standard-size banner at the center of the screen.
            bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Center);

            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder().Build();

            // Load the banner with the request.
            bannerView.LoadAd(request);
            
            
            // Attached after LoadAd; onBannerLoaded shows the banner once it arrives.
            bannerView.OnAdLoaded += onBannerLoaded;
        }
    }

    public void getFreeLifeAd()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            //if no internet is available donot try to load ad

        }
        else
        {

            string adUnitId = "YOUR_FREE_LIFE_AD_UNIT_ID";

            AdRequest request = new AdRequest.Builder().Build();
            rewardBasedVideo.LoadAd(request, adUnitId);

            removeHandlers();
            // Only the reward and load events are handled for this unit; its close and failure
            // events reach no handler here.
            rewardBasedVideo.OnAdRewarded += onFreeLifeRewarded;
            rewardBasedVideo.OnAdLoaded += onFreeLifeLoaded;
        }
    }

    private void onFreeLifeLoaded(object sender, System.EventArgs args)
    {
        GameObject manager = GameObject.Find("Game_Manager");


        // The extra-life box appears only while the game-over box is open and play is stopped, so
        // a video that loads mid-run shows nothing.
        if ((manager.GetComponent<Manager>().gameoverBox.activeSelf == true) && !Manager.canPlay)
        {
            // The life box is the sixth child of the game-over box.
            GameObject lifeBox = manager.GetComponent<Manager>().gameoverBox.transform.GetChild(5).gameObject;
            lifeBox.SetActive(true);
        }
    }

    private void onFreeLifeRewarded(object sender, Reward args)
    {
        GameObject manager = GameObject.Find("Game_Manager");
        // A watched free-life video revives the player at once.
        manager.GetComponent<Manager>().Revive(true);


    }

    private void onBannerLoaded(object sender, System.EventArgs args)
    {

        bannerView.Show();
    }

    private void onFreeAdLoaded(object sender, System.EventArgs args)
    {
        // Set for every free-video load, even when the icon below stays hidden.
        adReady = true;

        // The video icon appears only between runs: play stopped, game-over box closed and no
        // tutorial active.
        if ((!Manager.canPlay) && (!GameObject.Find("Game_Manager").GetComponent<Manager>().gameoverBox.activeSelf) && (!Manager.isTutorial) && (!Manager.isInsaneTutorial) && (!Manager.isCrossTutorial))
        {
            Debug.Log("Ad loaded!");
            GameObject.Find("Game_Manager").GetComponent<Manager>().videoIcon.SetActive(true);

        }

    }

    private void onFreeAdClosed(object sender, System.EventArgs args)
    {
        // A video closed early gives no reward, and the flag goes with it.
        Manager.freeAdPlaying = false;
    }

    private void onFreeAdRewarded(object sender, Reward args)
    {

        // Only a video started through showFreeAd pays out, and the flag is cleared afterwards, so
        // a repeated reward event pays once. Example: 100 stones become 125, saved and shown.
        if (Manager.freeAdPlaying)
        {
            Manager.goldStones += 25;
            PlayerPrefs.SetInt("goldStones", Manager.goldStones);


            GameObject.Find("Game_Manager").GetComponent<Manager>().gStoneText.text = "" + Manager.goldStones;
            GameObject.Find("Game_Manager").GetComponent<Manager>().videoIcon.SetActive(false);

            Manager.freeAdPlaying = false;
        }

    }

    public void showFreeAd()
    {
        // Set before Show so that onFreeAdRewarded sees it when the reward event arrives.
        Manager.freeAdPlaying = true;
        rewardBasedVideo.Show();
    }

    public void showFreeLife()
    {
        rewardBasedVideo.Show();
    }

    private void onAdClosed(object sender, System.EventArgs args)
    {
        //if user has closed ad early without watching it, do nothing
        if (!rewarded)
        {
            return;
        }


        //load confirmation box
        confirmBox.SetActive(true);
        // The confirmation box opens only after onAdRewarded has set rewarded for this video.
        confirmBox.GetComponent<Animator>().SetInteger ("show", 1);
    }

    private void onAdLoaded(object sender, System.EventArgs args)
    {
        // The power-up box is flagged only for booster videos; videoTimer clears isBooster before
        // requesting its video, and it is set again once that video has loaded.
        if (rewardBasedVideo.IsLoaded() == true && isBooster && !GameObject.Find("Game_Manager").GetComponent<Manager>().gameoverBox.activeSelf)
        {
            // Raises a Manager flag; the power-up box itself is opened from that flag outside this
            // class.
            Manager.showPowerupBox = true;
        }
        isBooster = true;
    }

    private void buildNewAd()
    {
        Debug.Log("building new ad..");

    }


    private void hideLoading() 
    {
        if (loading.activeSelf)
        {
            loading.GetComponent<Animator>().SetInteger("bonus", 0);
        }

        loading.SetActive(false);
    }
    private void displayAd()
    {
    }

    private void onAdRewarded(object sender, Reward args)
    {
        //check img if on life
        if (gameObject.name == "AdManager")
        {
            // Branches on the picture chosen for the video; videoTimer only sets lifeBoxModel or
            // goldStoneTransparent, so the stone boosts depend on videoImage being set elsewhere.
            if (Manager.videoImage == "lifeBoxModel")
            {
                int lifeboxes = PlayerPrefs.GetInt("lifebox");
                // int.Parse throws a FormatException if videoReward is not a whole number;
                // videoTimer sets "4" for life boxes.
                int bonus = int.Parse(Manager.videoReward);

                lifeboxes = lifeboxes + bonus;
                // Restarts the countdown at 21000, which videoTimer brings back to zero after 21
                // one-second ticks.
                Manager.videoInterval = 21000;
                Manager.showVideoIcon = false;
                PlayerPrefs.SetInt("lifebox", lifeboxes);
            }
            else if (Manager.videoImage == "bridgeStone")
            {
                float tempBridge = PlayerPrefs.GetFloat("bridgeTime");
                // Adds ten percent to the stored time, so rewards compound: 5.0 becomes 5.5, then
                // 6.05.
                tempBridge = (0.1f * tempBridge) + tempBridge;

                PlayerPrefs.SetFloat("bridgeTime", tempBridge);
                Manager.powerUpBoostSuccess = true;
                // Saves Manager.powerupRange as it currently stands; this method does not change
                // it.
                PlayerPrefs.SetInt("powerupRange", Manager.powerupRange);
            }
            else if (Manager.videoImage == "destructStone")
            {
                float tempDestruct = PlayerPrefs.GetFloat("halo");
                tempDestruct = (0.1f * tempDestruct) + tempDestruct;

                PlayerPrefs.SetFloat("halo", tempDestruct);
                Manager.powerUpBoostSuccess = true;
                PlayerPrefs.SetInt("powerupRange", Manager.powerupRange);
            }
            else if (Manager.videoImage == "scoreStone")
            {
                float tempScore = PlayerPrefs.GetFloat("scoreMultiplierTime");
                tempScore = (tempScore * 0.1f) + tempScore;

                PlayerPrefs.SetFloat("scoreMultiplierTime", tempScore);
                Debug.Log("scoreStone added");
                Manager.powerUpBoostSuccess = true;
                PlayerPrefs.SetInt("powerupRange", Manager.powerupRange);
            }
            else
            {
                //check if it is goldStone
                int stones = PlayerPrefs.GetInt("goldStones");
                // Example: 100 saved stones and a videoReward of "200" give 300, which is saved
                // and written to the stone counter.
                int bonus = int.Parse(Manager.videoReward);

                Debug.Log("current GStones: " + stones + ", Bonus GStones: " + bonus);

                stones = stones + bonus;
                PlayerPrefs.SetInt("goldStones", stones);

                //update gStones
                GameObject.Find("Game_Manager").GetComponent<Manager>().gStoneText.text = "" + stones;

                //minimize interval
                Manager.videoInterval = 21000;
                Manager.showVideoIcon = false;
            }

            //update rewarded
            rewarded = true;
        }
        else
        {
            //get ad ball
            PlayerPrefs.SetInt("currentBall", 1);

            // Each reward appends another "1:" entry, matching the ':'-terminated ids that
            // Initialize searches for.
            string selectedBalls = PlayerPrefs.GetString("selectedBalls");
            selectedBalls += "1:";
            PlayerPrefs.SetString("selectedBalls", selectedBalls);

            try
            {
                GameObject.Find("Canvas").GetComponent<List_Manager>().reset_list();
                GameObject.Find("Canvas").GetComponent<List_Manager>().populate_List();

            }
            catch
            {

            }
        }
    }

    private void checkForInternet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            isConnected = false;
        }
        else
        {
            isConnected = true;
        }
    }

    public void videoTimer() 
    { 
        // Counts down only while positive; the -1 left after a roll keeps it there until a reward
        // sets 21000 again.
        if (Manager.videoInterval > 0)
        {
            Manager.videoInterval -= 1000;
        }

        // Only an exact zero triggers the roll; from 21000 that is the 21st tick.
        if (Manager.videoInterval == 0)
        {
            //check for win
            int roll = UnityEngine.Random.Range(0, 18);

            // Two of the 18 values from Range(0, 18) win, a 1 in 9 chance of a four-life-box
            // reward.
            if ((roll == 6) || (roll == 17))
            {
                Manager.videoReward = "4";

                Manager.videoImage = "lifeBoxModel"; // life
            }
            else
            {
                // A second roll sets the gold amount: 1 or 17 give 200 (2 in 18), 7 gives 150 (1
                // in 18), any other value gives 50 (15 in 18).
                roll = UnityEngine.Random.Range(0, 18);

                if ((roll == 1) || (roll == 17))
                {
                    Manager.videoReward = "200";
                }
                else if (roll == 7)
                {
                    Manager.videoReward = "150";
                }
                else
                {
                    Manager.videoReward = "50";
                }

                Manager.videoImage = "goldStoneTransparent";
            }

            // Cleared so that onAdLoaded, which sets it back to true, does not flag the power-up
            // box for this video.
            isBooster = false;

            // Loads the video whose onAdRewarded pays the videoReward and videoImage chosen above.
            checkForAd();

           
            // Leaves the countdown at -1, where neither test above matches, so no new roll happens
            // until a reward resets it.
            Manager.videoInterval = -1;
        }

       
    }

}
