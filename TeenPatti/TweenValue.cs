using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the number shown by the Text on this object from one value to another.
/// </summary>
public class TweenValue : UITweener
{
	public double from;
	public double to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		double value = from + (to - from) * factor;
		// The cast truncates toward zero, e.g. 99.7 shows 99 and -2.5 shows -2.
		GetComponent<Text>().text = ((long)value).ToString();
	}
}
