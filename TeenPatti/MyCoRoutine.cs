/*
 * Counts frame time toward a duration and raises OnComplete once the duration is reached. The
 * owner must call m_Update every frame, and a duration of 0 or less never completes.
 */
using UnityEngine;

public class MyCoRoutine
{
	float endTime;
	float currentTime;

	public MyCoRoutine(float endTime_)
	{
		endTime = endTime_;
		currentTime = 0;
		}

	public delegate void OnCompleteDeltegate();
	public event OnCompleteDeltegate OnComplete;

	public void m_Update()
		{
		if (currentTime < endTime && endTime > 0)
			{
			currentTime += Time.deltaTime;

			if (currentTime >= endTime)
				endCoRoutine();
			}
		}

	public void Reset()
		{
		currentTime = 0;
		}

	public void Reset(float endTime_, bool isDiscardCurrent = false)
	{
		// The new duration applies only once the current one has finished, unless the caller
		// discards it.
		if (isDiscardCurrent || currentTime >= endTime) {
			endTime = endTime_;
			currentTime = 0;
		}
	}

	void endCoRoutine()
		{
		OnComplete ();
		}
}
