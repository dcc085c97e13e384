// Stand-in of NGUI's UIDrawCall: the game only names its clipping modes.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None = 0,
        TextureMask = 1,
        SoftClip = 3,
        ConstrainButDontClip = 4
    }
}
