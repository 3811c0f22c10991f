/*
 * Platform hooks for the games client. They fetch player stats through a native api client pointer
 * with a status-code callback, build a token client and a platform configuration from client
 * settings, and set popup gravity. ReportProgress is the shape for reporting progress on an id
 * with a success callback.
 */
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.OurUtils;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;
using GooglePlayGames.Native.Cwrapper;

namespace GooglePlayGames {
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

    internal interface IClientImpl {
        void GetPlayerStats(IntPtr apiClientPtr,
                           Action<CommonStatusCodes, PlayerStats> callback);

        TokenClient CreateTokenClient(bool reset);

        PlatformConfiguration CreatePlatformConfiguration(
            PlayGamesClientConfiguration clientConfig);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }
}
