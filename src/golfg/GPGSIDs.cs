/*
 * Holds Google Play Games leaderboard ID strings for perfect shots, putting, prize money, chip-ins
 * and drive shots in one static class.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace golfg
{
    public static class GPGSIDs
    {
        /// <summary>
        /// Being const, each value is copied into calling assemblies when they compile.
        /// </summary>
        public const string leaderboard_perfectshot = "YOUR_LEADERBOARD_PERFECTSHOT_ID";
        public const string leaderboard_puttin = "YOUR_LEADERBOARD_PUTTIN_ID";
        public const string leaderboard_prizemoney = "YOUR_LEADERBOARD_PRIZEMONEY_ID";
        public const string leaderboard_chipin = "YOUR_LEADERBOARD_CHIPIN_ID";
        public const string leaderboard_driveshot = "YOUR_LEADERBOARD_DRIVESHOT_ID";
    }
}
