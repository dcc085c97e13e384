/*
 * Holds colour values grouped by screen, each built from red, green and blue in 0..1, with alpha
 * left at 1 by the three-argument constructor. Many values repeat across groups: (0.1,0.15,0.25)
 * is used for the settings, profile-left, gifts-left-top, store-left, leaderboard top and bottom,
 * chat-left and tournament backgrounds.
 */
using UnityEngine;

//the colours of the client's buttons, panels and texts
public static class ColorData
{
    // turn menu
    public static readonly Color BTN_TURN_DEFAULT_COLOR = new Color(1f, 1f, 1f);
    /// <summary>
    /// Disabled buttons and icons use the mid grey (0.5,0.5,0.5), while disabled amount text is
    /// lighter at (0.6,0.6,0.6).
    /// </summary>
    public static readonly Color BTN_TURN_DISABLE_COLOR = new Color(0.5f, 0.5f, 0.5f);
    public static readonly Color BTN_BLIND_COLOR = new Color(0.2f, 0.5f, 0.9f);
    /// <summary>
    /// Each raise colour is a darker copy of its base: blind (0.2,0.5,0.9) becomes (0.1,0.3,0.7),
    /// and chaal (0.2,0.7,0.3) becomes (0.1,0.5,0.2).
    /// </summary>
    public static readonly Color BTN_BLIND_RAISE_COLOR = new Color(0.1f, 0.3f, 0.7f);
    /// <summary>
    /// The same green (0.2,0.7,0.3) is used again for the settings "on" background, the gifts
    /// button, the leaderboard invite and the chat button. These are separate fields, so changing
    /// the hue means editing each one.
    /// </summary>
    public static readonly Color BTN_CHAAL_COLOR = new Color(0.2f, 0.7f, 0.3f);
    public static readonly Color BTN_CHAAL_RAISE_COLOR = new Color(0.1f, 0.5f, 0.2f);
    public static readonly Color BTN_PACK_COLOR = new Color(0.85f, 0.2f, 0.2f);
    public static readonly Color BTN_SHOW_COLOR = new Color(0.95f, 0.55f, 0.1f);
    public static readonly Color BTN_SIDE_SHOW_COLOR = new Color(0.6f, 0.3f, 0.8f);
    public static readonly Color TXT_BLIND_AMNT_COLOR = new Color(1f, 1f, 1f);
    public static readonly Color TXT_BLIND_AMNT_DISABLE_COLOR = new Color(0.6f, 0.6f, 0.6f);
    public static readonly Color TXT_RAISE_AMNT_COLOR = new Color(1f, 1f, 1f);
    public static readonly Color TXT_RAISE_AMNT_DISABLE_COLOR = new Color(0.6f, 0.6f, 0.6f);
    public static readonly Color ICON_BLIND_CHAAL_DISABLE_COLOR = new Color(0.5f, 0.5f, 0.5f);
    public static readonly Color ICON_RAISE_DISABLE_COLOR = new Color(0.5f, 0.5f, 0.5f);
    public static readonly Color ICON_SIDES_SHOW_DISABLE_COLOR = new Color(0.5f, 0.5f, 0.5f);
    /// <summary>
    /// The gold (0.95,0.75,0.2) recurs in the settings slider, profile text, gift price and the
    /// tournament timer foreground and chips text.
    /// </summary>
    public static readonly Color CIRCULAR_BUTTON = new Color(0.95f, 0.75f, 0.2f);

    // settings
    public static readonly Color SETTINGS_BG_COLOR = new Color(0.1f, 0.15f, 0.25f);
    /// <summary>
    /// (0.15,0.2,0.32) is the lighter panel paired with the dark background for settings items,
    /// profile-right, gifts-right, store-right, leaderboard centre, chat-right and the tournament
    /// timer.
    /// </summary>
    public static readonly Color SETTINGS_ITEMBG_COLOR = new Color(0.15f, 0.2f, 0.32f);
    public static readonly Color SETTINGS_ON_BG_COLOR = new Color(0.2f, 0.7f, 0.3f);
    public static readonly Color SETTINGS_OFF_BG_COLOR = new Color(0.5f, 0.5f, 0.5f);
    public static readonly Color SETTINGS_SLIDER_COLOR = new Color(0.95f, 0.75f, 0.2f);
    public static readonly Color SETTINGS_SLIDER_BG_COLOR = new Color(0.3f, 0.3f, 0.35f);
    public static readonly Color SETTINGS_SLIDER_TXT_COLOR = new Color(1f, 1f, 1f);

    // user profile
    public static readonly Color USER_PROFILE_LEFT_BG = new Color(0.1f, 0.15f, 0.25f);
    public static readonly Color USER_PROFILE_RIGHT_BG = new Color(0.15f, 0.2f, 0.32f);
    public static readonly Color USER_PROFILE_TEXT_COLOR1 = new Color(0.95f, 0.75f, 0.2f);

    // gifts
    public static readonly Color GIFTS_LEFT_TOP_BG_COLOR = new Color(0.1f, 0.15f, 0.25f);
    /// <summary>
    /// Gift backgrounds step up from (0.08,0.12,0.2) through (0.1,0.15,0.25), (0.12,0.17,0.28) and
    /// (0.15,0.2,0.32) to the item colour (0.2,0.25,0.4).
    /// </summary>
    public static readonly Color GIFTS_LEFT_BOTTOM_BG_COLOR = new Color(0.08f, 0.12f, 0.2f);
    public static readonly Color GIFTS_RIGHT_BG_COLOR = new Color(0.15f, 0.2f, 0.32f);
    public static readonly Color GIFTS_RIGHT_BOTTOM_BG_COLOR = new Color(0.12f, 0.17f, 0.28f);
    public static readonly Color GIFTS_ITEM_BG_COLOR = new Color(0.2f, 0.25f, 0.4f);
    public static readonly Color GIFTS_BUTTON_BG_COLOR = new Color(0.2f, 0.7f, 0.3f);
    public static readonly Color GIFTS_PRICE_TEXT_COLOR = new Color(0.95f, 0.75f, 0.2f);

    // store
    public static readonly Color STORE_LEFT_BG = new Color(0.1f, 0.15f, 0.25f);
    public static readonly Color STORE_RIGHT_BG = new Color(0.15f, 0.2f, 0.32f);

    // leaderboard
    public static readonly Color LEADERBOARD_TOP_BG = new Color(0.1f, 0.15f, 0.25f);
    public static readonly Color LEADERBOARD_CENTER_BG = new Color(0.15f, 0.2f, 0.32f);
    public static readonly Color LEADERBOARD_BOTTOM_BG = new Color(0.1f, 0.15f, 0.25f);
    /// <summary>
    /// Leaderboard items share (0.2,0.25,0.4) with gift items and the chat PDM background.
    /// </summary>
    public static readonly Color LEADERBOARD_ITEM_BG = new Color(0.2f, 0.25f, 0.4f);
    public static readonly Color LEADERBOARD_INVITE_BG = new Color(0.2f, 0.7f, 0.3f);

    // chat
    public static readonly Color CHAT_LEFT_BG = new Color(0.1f, 0.15f, 0.25f);
    public static readonly Color CHAT_RIGHT_BG = new Color(0.15f, 0.2f, 0.32f);
    public static readonly Color CHAT_PDM_BG = new Color(0.2f, 0.25f, 0.4f);
    public static readonly Color CHAT_PDM_TEXT = new Color(1f, 1f, 1f);
    public static readonly Color CHAT_BUTTON_COLOR = new Color(0.2f, 0.7f, 0.3f);
    /// <summary>
    /// Own chat items are green (0.2,0.6,0.3) with white text; other players' items are light grey
    /// (0.9,0.9,0.9) with near-black (0.1,0.1,0.1) text.
    /// </summary>
    public static readonly Color CHAT_SELF_ITEM_BG = new Color(0.2f, 0.6f, 0.3f);
    public static readonly Color CHAT_SELF_ITEM_TEXT = new Color(1f, 1f, 1f);
    public static readonly Color CHAT_OTHER_ITEM_BG = new Color(0.9f, 0.9f, 0.9f);
    public static readonly Color CHAT_OTHER_ITEM_TEXT = new Color(0.1f, 0.1f, 0.1f);

    // tournament leaderboard
    public static readonly Color TOURNEY_LEADERBOARD_BG = new Color(0.1f, 0.15f, 0.25f);
    public static readonly Color TOURNEY_LEADERBOARD_TXT = new Color(1f, 1f, 1f);
    public static readonly Color TOURNEY_LEADERBOARD_TIMER_BG = new Color(0.15f, 0.2f, 0.32f);
    public static readonly Color TOURNEY_LEADERBOARD_TIMER_CIRCLE_BG = new Color(0.3f, 0.3f, 0.35f);
    /// <summary>
    /// Color is a struct and these fields are static readonly, so each read is a copy and no caller
    /// can change the shared values at run time.
    /// </summary>
    public static readonly Color TOURNEY_LEADERBOARD_TIMER_CIRCLE_FOREGROUND = new Color(0.95f, 0.75f, 0.2f);
    public static readonly Color TOURNEY_LEADERBOARD_ITEM_NAME_TXT = new Color(1f, 1f, 1f);
    public static readonly Color TOURNEY_LEADERBOARD_ITEM_CHIPS_TXT = new Color(0.95f, 0.75f, 0.2f);
    public static readonly Color TOURNEY_LEADERBOARD_ITEM_RANK_TXT = new Color(1f, 1f, 1f);
}
