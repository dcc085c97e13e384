// Stand-in of NGUI's UIProgressBar: a value from 0 to 1, in numberOfSteps steps when it has more than one.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public int numberOfSteps;

    float mValue = 1f;

    public float value
    {
        get
        {
            if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
            return mValue;
        }
        set { mValue = Mathf.Clamp(value, 0f, 1f); }
    }
}
