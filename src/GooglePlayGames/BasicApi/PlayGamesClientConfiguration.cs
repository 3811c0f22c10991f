/*
 * Declares the callback for a received multiplayer invitation, with an auto-accept flag.
 */
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(
            Multiplayer.Invitation invitation,
            bool shouldAutoAccept);

  }
