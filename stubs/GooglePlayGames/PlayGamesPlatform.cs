// Stand-in for the Play Games plug-in (not the plug-in itself): sign-in and leaderboards kept on
// this machine, with only the members that the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private static PlayGamesPlatform sInstance;
        private static Dictionary<string, long> sBestScores = new Dictionary<string, long>();
        private bool mAuthenticated;

        public static bool DebugLogEnabled;

        /// <summary>
        /// Set by a test to make sign-in fail.
        /// </summary>
        public static bool RefuseSignIn;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = new PlayGamesPlatform();
                }
                return sInstance;
            }
        }

        /// <summary>
        /// Each launch starts signed out.
        /// </summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            sInstance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return this; }
        }

        public bool authenticated
        {
            get { return mAuthenticated; }
        }

        public void Authenticate(Action<bool> callback)
        {
            mAuthenticated = !RefuseSignIn;
            Debug.Log(mAuthenticated ? "play games: signed in" : "play games: sign-in refused");
            callback(mAuthenticated);
        }

        /// <summary>
        /// Keeps the best score of each board for a signed-in user.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (mAuthenticated && (!sBestScores.TryGetValue(board, out best) || score > best))
            {
                sBestScores[board] = score;
            }
            callback(mAuthenticated);
        }

        public void ShowLeaderboardUI(string board)
        {
            long best;
            sBestScores.TryGetValue(board, out best);
            Debug.Log("play games: leaderboard " + board + ", best score " + best);
        }
    }
}
