// Stand-in for Google Play Games (GooglePlayGames): no account service. Sign-in always succeeds,
// answered on a later frame as the service does; leaderboards keep the best reported score in memory. Lines start "[play games]".
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        Dictionary<string, long> best = new Dictionary<string, long>();
        bool signedIn;

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return signedIn; } }

        public void Authenticate(Action<bool> callback)
        {
            Engine.NextFrame(() =>
            {
                signedIn = true;
                Debug.Log("[play games] signed in");
                callback(true);
            });
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            best[board] = Math.Max(score, Best(board));
            Debug.Log("[play games] score " + score + " reported to " + board);
            callback(true);
        }

        long Best(string board) { return best.TryGetValue(board, out long b) ? b : 0; }

        public void ShowLeaderboardUI(string board) { Debug.Log("[play games] leaderboard " + board + ", best " + Best(board)); }
    }
}
