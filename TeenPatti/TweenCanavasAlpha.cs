using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades everything drawn under this object (its uGUI graphics) from one alpha to another.
/// </summary>
public class TweenCanavasAlpha : UITweener
{
	public float from = 0f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float alpha = from + (to - from) * factor;
		// Children are found again every frame, so graphics added mid-tween also fade, and any
		// alpha set elsewhere is overwritten.
		foreach (Graphic graphic in GetComponentsInChildren<Graphic>())
		{
			Color color = graphic.color;
			color.a = alpha;
			graphic.color = color;
		}
	}
}
