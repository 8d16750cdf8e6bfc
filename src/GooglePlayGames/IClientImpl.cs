/*
 * Internal contract for a platform client: it builds the platform configuration, creates a token
 * client for a player id with a reset flag, and reports player stats through a callback with a
 * status code.
 */
using System;
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(string playerId, bool reset);

        /// <summary>
        /// Gets the player stats.
        /// </summary>
        /// <param name="apiClientPtr">API client pointer.</param>
        /// <param name="callback">Callback.</param>
        void GetPlayerStats(IntPtr apiClientPtr,
                            Action<CommonStatusCodes, PlayerStats> callback);
    }
}
