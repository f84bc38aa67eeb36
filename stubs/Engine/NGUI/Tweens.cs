// Stands in for NGUI's tweens (UITweener, TweenScale/Alpha/Rotation/Volume): play once over frames (unscaled time), fire onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	bool mStarted;
	float mFactor, mDir = 1f;

	public float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mDir; } }

	void Update()
	{
		float delta = mStarted ? Time.unscaledDeltaTime : 0f;
		mStarted = true;
		mFactor += amountPerDelta * delta;
		if (duration == 0f || mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else OnUpdate(mFactor, false);
	}

	public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	void Play(bool forward)
	{
		mDir = forward ? 1f : -1f;
		enabled = true;
		Update();
	}

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDir < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float f, bool isFinished) { transform.localScale = Vector3.LerpUnclamped(from, to, f); }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float f, bool isFinished) { value = Quaternion.Euler(Vector3.LerpUnclamped(from, to, f)); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate(float f, bool isFinished)
	{
		float a = from + (to - from) * f;
		UIWidget w = gameObject.Own<UIWidget>();
		if (w != null) w.alpha = a;
	}
}

public class TweenVolume : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate(float f, bool isFinished)
	{
		AudioSource s = gameObject.Own<AudioSource>();
		if (s != null) s.volume = from + (to - from) * f;
	}
}
