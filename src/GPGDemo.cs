/*
 * Connects to Google Play Games and sends scores to one of two leaderboards, chosen by
 * Manager.mode. Start signs the user in when Manager.showGoogle is set and the device has a
 * network. On success it reports the best score kept in PlayerPrefs under "score".
 * OnShowLeaderBoard signs in again and opens the leaderboard UI for the current mode.
 * OnAddScoreToLeaderBorad reports a score only while the local user is authenticated. Its report
 * callbacks share a PlayerPrefs flag named "reset", and while that flag reads 0 the reported score
 * is forced to 0.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class GPGDemo : MonoBehaviour {

    /// <summary>
    /// Leaderboard used when Manager.mode is 2; standardLeaderboard serves every other mode that
    /// reaches the report or show code.
    /// </summary>
    private string classicLeaderboard =  "YOUR_CLASSIC_LEADERBOARD_ID";
    private string standardLeaderboard = "YOUR_STANDARD_LEADERBOARD_ID";

    public Text txt;
    public Text highScoreText;
    public GameObject rankMsg;
    public Color up;
    public Color down;
    private bool isInitialized = false;
    private bool isConnected = false;
    // Use this for initialization
    void Start() {
        try
        {
            PlayGamesPlatform.DebugLogEnabled = true;
            if (Manager.showGoogle)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    PlayGamesPlatform.Activate();
                

                    Social.localUser.Authenticate((bool success) =>
                    {
                        if (success)
                        {
                            PlayGamesPlatform.Activate();
                            //get highscore from sharedPreferences
                            // The stored best score is pushed as soon as sign-in succeeds; a
                            // missing "score" key reads as 0 and reports 0.
                            OnAddScoreToLeaderBorad(PlayerPrefs.GetInt("score"));
                        }
                        else
                        {
                        }
                    });
                    // Cleared straight after the sign-in request is made, not inside the callback,
                    // so Start skips sign-in while the flag stays false, whatever the sign-in
                    // outcome.
                    Manager.showGoogle = false;
                }
            }
        }
        catch (UnityException exception)
        {
            print("Error from GooglePlay Services: " + exception.ToString());
        }
    }
    public void OnShowLeaderBoard()
    {
        // Mode 3 has no leaderboard and gets a toast instead; mode 2 opens the classic board and
        // any other mode the standard one.
        if (Manager.mode != 3)
        {
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();

            // Authenticate is asynchronous, so the leaderboard UI is requested in its callback,
            // once sign-in has completed.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    PlayGamesPlatform.Activate();
                    txt.text = "Tap to Play";
                    // Show default(scores/challenge mode) leaderboard
                    if (Manager.mode == 2)
                        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(classicLeaderboard);
                    else
                        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(standardLeaderboard);
                }
                else
                {
                
                }
            });
        }
        else
            GameObject.Find("Plugin Object").GetComponent<Plugin>().showToast("Leaderboard not available in Zigzag Challenge");
    }

    public void OnAddScoreToLeaderBorad(long score)
    {
        try
        {
            if (Social.localUser.authenticated)
            {
                // A missing "reset" key reads as 0, so the score sent is 0 until one report
                // succeeds. For example, a stored score of 57 is first posted as 0, the callback
                // then sets "reset" to 1, and later calls post the real value.
                if (PlayerPrefs.GetInt("reset") == 0)
                    score = 0;

                if (Manager.mode == 2)
                {
                    Social.ReportScore(score, classicLeaderboard, (bool success) =>
                    {
                        if (success)
                        {
                            if (PlayerPrefs.GetInt("reset") == 0)
                                PlayerPrefs.SetInt("reset", 1);
                        }
                    });
                }
                else
                {
                    Social.ReportScore(score, standardLeaderboard, (bool success) =>
                    {
                        if (success)
                        {
                            if (PlayerPrefs.GetInt("reset") == 0)
                                PlayerPrefs.SetInt("reset", 1);
                        }
                    });
                }
            }
        }
        catch (UnityException exception)
        {
            print("Error from GooglePlay Services( AddToScoreBoard): " + exception.ToString());
        }
    }
}
