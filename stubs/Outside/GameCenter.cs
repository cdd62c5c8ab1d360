// Stand-in for the Game Center service wrapper (GameCenter.Service), not its code: it
// authenticates the local player on this machine, unless a host or a test says no player is
// signed in, and records the scores and achievements reported and the views shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameCenter
{
    public static class Service
    {
        public static event Action<bool> ConnectionState;
        public static event Action<string, long, string> ResponseScoresSuccess;

        /// Whether a player is signed in to Game Center on this machine (a host or a test sets it).
        public static bool signedIn = true;
        public static string localPlayerId = "G:local";

        public static readonly List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();
        public static readonly List<string> achievements = new List<string>();
        /// The Game Center views opened: "achievements" or "leaderboard:CATEGORY".
        public static readonly List<string> shown = new List<string>();

        public static bool IsAvailable { get { return true; } }
        public static bool IsAuthenticated { get; private set; }

        /// Answers on the next frame: connected when a player is signed in.
        public static void Authenticate()
        {
            Player.FromOutside(() =>
            {
                IsAuthenticated = signedIn;
                ConnectionState?.Invoke(IsAuthenticated);
            });
        }

        public static void ReportScore(long score, string category)
        {
            if (!IsAuthenticated) { Debug.LogWarning("Game Center: not authenticated, score not reported"); return; }
            scores.Add(new KeyValuePair<string, long>(category, score));
            Player.FromOutside(() => ResponseScoresSuccess?.Invoke(localPlayerId, score, category));
        }

        public static void ReportAchievement(string achievementId)
        {
            if (!IsAuthenticated) { Debug.LogWarning("Game Center: not authenticated, achievement not reported"); return; }
            if (!achievements.Contains(achievementId)) achievements.Add(achievementId);
        }

        public static void ResetAchievements()
        {
            if (IsAuthenticated) achievements.Clear();
        }

        public static void ShowAchievements() { if (IsAuthenticated) shown.Add("achievements"); }

        public static void ShowLeaderboard(string category) { if (IsAuthenticated) shown.Add("leaderboard:" + category); }

        /// Signs out and forgets what was reported (for a host or a test).
        public static void Clear()
        {
            IsAuthenticated = false;
            signedIn = true;
            scores.Clear(); achievements.Clear(); shown.Clear();
        }
    }
}
