// Stand-in for the NGUI UI kit's UITweener, TweenAlpha, TweenScale, TweenPosition, TweenRotation and UIPlayTween (linear tweens).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 0.3f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	[SerializeField] float mFactor;
	[SerializeField] bool mForward = true;

	public void PlayForward() { mForward = true; enabled = true; }

	public void PlayReverse() { mForward = false; enabled = true; }

	public void ResetToBeginning()
	{
		mFactor = mForward ? 0f : 1f;
		OnUpdate(mFactor);
	}

	void Update()
	{
		// Advances linearly on unscaled time with no delay, easing curve or loop and ping-pong
		// style, all of which NGUI's UITweener offers; every run here plays once and stops.
		float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
		mFactor += mForward ? step : -step;
		bool done = mForward ? mFactor >= 1f : mFactor <= 0f;
		if (done) mFactor = Mathf.Clamp01(mFactor);
		OnUpdate(mFactor);
		if (done)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void OnUpdate(float f);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float f)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = from * (1f - f) + to * f;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f) { transform.localPosition = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f) { transform.localEulerAngles = from * (1f - f) + to * f; }
}

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		foreach (UITweener tw in go.GetComponents<UITweener>())
		{
			if (forward) tw.PlayForward();
			else tw.PlayReverse();
		}
	}
}
