using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
/// <summary>

/// The API for a collection of data that summarizes the player's historical activity in the game.

/// </summary>
public interface PlayerStats 
{
    /// <summary>

    /// Returns the average session length of the session.

    /// </summary>

    float getAverageSessionLength();
    /// <summary>

    /// Returns the probability that the player will churn.

    /// </summary>

    float getChurnProbability();

    /// <summary>

    /// Returns the number of days since the last time the player played anywhere.

    /// </summary>

    int getDaysSinceLastPlayed();
    /// <summary>

    /// Returns the number of purchases that the player made.

    /// </summary>

    int getNumberOfPurchases();

    /// <summary>

    /// Returns the number of sessions the player has played.

    /// </summary>

    int getNumberOfSessions();
    /// <summary>

    /// Returns the percentile of the player's session length.

    /// </summary>

    float getSessionPercentile();

    /// <summary>

    /// Returns the percentile of the player's spend.

    /// </summary>

    float getSpendPercentile();

    /// <summary>

    /// Returns the probability that the player will spend more.

    /// </summary>

    float getSpendProbability();
}
}
