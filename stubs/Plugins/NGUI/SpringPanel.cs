// Stand-in of NGUI's SpringPanel: springs a panel's local position to a target, each frame, then
// stops and calls onFinished.
using System;
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    /// <summary>
    /// Moves only the local position; NGUI's SpringPanel also shifts the panel's clip offset by the
    /// same amount.
    /// </summary>
    void Update()
    {
        Vector3 after = Vector3.Lerp(transform.localPosition, target, 1f - (float)Math.Exp(-strength * Time.deltaTime));
        if ((after - target).magnitude < 0.1f)
        {
            transform.localPosition = target;
            enabled = false;
            if (onFinished != null) onFinished();
        }
        else
        {
            transform.localPosition = after;
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
