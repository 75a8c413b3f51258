// Small working replacement for the NGUI UI library: the real-time clock and the tweens
// (UITweener, TweenPosition, TweenScale, TweenTransform) the project's screens animate with.
using UnityEngine;

// Measures real seconds between calls, so screens keep moving while Time.timeScale is 0.
public class IgnoreTimeScale : MonoBehaviour {
	float mLastReal;
	bool mClockRunning;

	// Real seconds since the previous call; the first call after a restart returns 0.
	protected float UpdateRealTimeDelta() {
		float now = Time.realtimeSinceStartup;
		float delta = mClockRunning ? Mathf.Max(0f, now - mLastReal) : 0f;
		mLastReal = now;
		mClockRunning = true;
		return delta;
	}

	// The next delta counts from now.
	protected void RestartRealClock() {
		mLastReal = Time.realtimeSinceStartup;
		mClockRunning = true;
	}
}

// Plays a 0..1 factor in real time over duration seconds, forward or backward, while enabled.
public abstract class UITweener : IgnoreTimeScale {
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public float duration = 1f;
	public Method method = Method.Linear;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	int mDirection; // 0 before any run, then +1 forward or -1 backward

	protected abstract void OnUpdate(float factor);

	void OnEnable() { RestartRealClock(); }

	void Update() {
		if (mDirection == 0) { mDirection = 1; mFactor = 0f; }
		float delta = UpdateRealTimeDelta();
		mFactor += duration > 0f ? mDirection * delta / duration : mDirection;
		mFactor = Mathf.Clamp(mFactor, 0f, 1f);
		Apply();
		if ((mDirection > 0 && mFactor >= 1f) || (mDirection < 0 && mFactor <= 0f)) {
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, gameObject.name, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Plays the opposite way to the last run (forward the first time), from its beginning.
	public void Toggle() {
		mDirection = mDirection == 1 ? -1 : 1;
		Reset();
		enabled = true;
	}

	// Back to the start of the current direction, with that value applied.
	public void Reset() {
		if (mDirection == 0) mDirection = 1;
		mFactor = mDirection > 0 ? 0f : 1f;
		RestartRealClock();
		Apply();
	}

	void Apply() {
		float f = mFactor;
		switch (method) {
			case Method.EaseIn: f = 1f - (float)System.Math.Cos(f * System.Math.PI * 0.5); break;
			case Method.EaseOut: f = (float)System.Math.Sin(f * System.Math.PI * 0.5); break;
			case Method.EaseInOut: f = 0.5f - 0.5f * (float)System.Math.Cos(f * System.Math.PI); break;
		}
		OnUpdate(f);
	}

	protected void PlayForwardFromStart() {
		mDirection = 1;
		Reset();
		enabled = true;
	}
}

public class TweenPosition : UITweener {
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener {
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }

	// Scales go from its current scale to scale over duration seconds.
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale) {
		TweenScale tween = go.GetComponent<TweenScale>();
		if (tween == null) tween = go.AddComponent<TweenScale>();
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.duration = duration;
		tween.PlayForwardFromStart();
		return tween;
	}
}

public class TweenTransform : UITweener {
	public Transform from, to;
	Vector3 mStartPos;
	Quaternion mStartRot;
	bool mCaptured;

	protected override void OnUpdate(float f) {
		if (!mCaptured) { mStartPos = transform.position; mStartRot = transform.rotation; mCaptured = true; }
		if (to == null) return;
		Vector3 p0 = from != null ? from.position : mStartPos;
		Quaternion r0 = from != null ? from.rotation : mStartRot;
		transform.position = p0 + (to.position - p0) * f;
		transform.rotation = Quaternion.Slerp(r0, to.rotation, f);
	}
}
