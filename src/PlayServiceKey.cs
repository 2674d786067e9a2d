/*
 * Holds the two leaderboard identifiers as compile-time string constants.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public static class PlayServiceKey {
    /// <summary>
    /// Const strings are inlined into callers at compile time.
    /// </summary>
    public const string leaderboard_ranking_classic = "YOUR_LEADERBOARD_RANKING_CLASSIC_ID";
	public const string leaderboard_ranking = "YOUR_LEADERBOARD_RANKING_ID";
}
