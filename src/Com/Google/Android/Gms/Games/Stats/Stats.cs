using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
/// <summary>

/// An interface for accessing a number of stats collected about players that are only available
/// for games which are not yet publicly launched.
///
/// This API provides access to data that summarizes the given player's gameplay and historical
/// activity in the game. Typical usage will include accessing existing data, resetting
/// data for testing, or triggering a refresh of the player's data.
/// </summary>
public interface Stats
{

    /// <summary>

    /// Asynchronously load current Stats, optionally forcing a fetch of the
    /// most recent stats from the data store.
    /// </summary>

    PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats (
        GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
}

/// <summary>

/// A object representing the result of a loadPlayerStats call.
/// </summary>
public interface Stats_LoadPlayerStatsResult 
    : Result
{
    /// <summary>

    /// Returns the player stats or null if there is an error.

    /// </summary>

    PlayerStats getPlayerStats();
}

}
