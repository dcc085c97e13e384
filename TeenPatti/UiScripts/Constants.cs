/*
 * Seat display states plus an internal one-member event enum; STATE_SIT_HERE is the default seat
 * state.
 */
using UnityEngine;

namespace TeenPatti.UiScripts
{
    enum Event_Type { LOAD_PROFILE }
    public enum SEAT_STATE
    {
        STATE_SIT_HERE,
        STATE_INVITE_FRIEND,
        STATE_PLAYER_SEATED,
        STATE_TOURNAY,
        STATE_VIP_TABLE
    };
}
