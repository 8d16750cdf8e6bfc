/*
 * String constants holding one leaderboard identifier and one achievement identifier.
 */
using UnityEngine;

public static class ESFIds {
    public const string leaderboard_euro_soccer_forever_2016_top_scores = "LEADERBOARD_ID_PLACEHOLDER";
    public const string achievement_kick_off = "ACHIEVEMENT_ID_PLACEHOLDER";
}
