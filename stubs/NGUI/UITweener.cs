// Stand-in for NGUI 3.x: UITweener and TweenPosition, moving an object over duration in simulated time.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tween runs only after Play/PlayForward/PlayReverse (it does not start by itself). Its factor
/// goes from 0 (from) to 1 (to) forward, or back to 0 in reverse, at 1/duration a second; on
/// reaching the end it stops and runs the onFinished delegates, even when it was already there.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	protected float factor;
	protected float direction = 1f;
	protected bool playing;

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		playing = true;
		enabled = true;
	}

	protected virtual void Update()
	{
		if (!playing)
		{
			return;
		}
		factor = (duration > 0f) ? Mathf.Clamp01(factor + direction * Time.deltaTime / duration) : (direction > 0f ? 1f : 0f);
		OnUpdate(factor);

		if ((direction > 0f && factor >= 1f) || (direction < 0f && factor <= 0f))
		{
			playing = false;
			EventDelegate.Execute(onFinished);
		}
	}

	/// <summary>Applies the tween's value at this factor (0..1).</summary>
	protected abstract void OnUpdate(float factor);
}

/// <summary>Tweens transform.localPosition from "from" to "to".</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
