// Stand-in of the AppsFlyer analytics wrapper (AppsFlyerEventLogger): nothing is sent; it logs the events.
using UnityEngine;

public static class AppsFlyerEventLogger
{
    public const string PUB_TABLE_PLAYED = "public_table_played";
    public const string VIP_TABLE_PLAYED = "vip_table_played";
    public const string PRIV_TABLE_PLAYED = "private_table_played";
    public const string VAR_TABLE_PLAYED = "variation_table_played";
    public const string VIP_VAR_TABLE_PLAYED = "vip_variation_table_played";
    public const string TOURN_TABLE_PLAYED = "tournament_table_played";
    public const string TOURN_TABLE_PLAYED_6PATTI = "6patti_tournament_table_played";

    public static void AddGameModeEvent(string gameMode)
    {
        Log("game_mode " + gameMode);
    }

    public static void AddFacebookLoginEvent()
    {
        Log("facebook_login");
    }

    public static void AddGuestLoginEvent(string guestId)
    {
        Log("guest_login " + guestId);
    }

    public static void AddFirstGameStartedEvent()
    {
        Log("first_game_started");
    }

    public static void AddFirstRoundCompletedEvent()
    {
        Log("first_round_completed");
    }

    public static void AddSessionPlayedEvent(int numberOfGamesPlayed)
    {
        Log("session_played " + numberOfGamesPlayed);
    }

    public static void AddFriendInviteEvent()
    {
        Log("friend_invite");
    }

    public static void AddFriendInviteAcceptEvent()
    {
        Log("friend_invite_accept");
    }

    static void Log(string eventName)
    {
        Debug.Log("AppsFlyer event " + eventName);
    }
}
