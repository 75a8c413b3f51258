/*
 * Same press feedback as MyUIButton, but a click shows a full-screen ad through AdunionIns with
 * the "gamedefault" placement.
 */
using UnityEngine;

public class MyUIButton1 : MonoBehaviour
{
	public Transform tweenTarget;
	public AudioClip audioClip;
	
	Vector3 mScale;
	bool mStarted = false;
	
	void Start()
	{
		if (!mStarted)
		{
			mStarted = true;
			if (tweenTarget != null) mScale = tweenTarget.localScale;
		}
	}
	
	void OnPress (bool isPressed){
		// stopMove is set before the input lock is checked and is cleared only on release or send
		// while input is unlocked.
		UIManager.stopMove = true;
		if(!UIManager.isClickButton){
			if (isPressed)
			{
				if (!mStarted) Start();
				if (tweenTarget != null) TweenScale.Begin(tweenTarget.gameObject, 0.1f, mScale * 1.1f).method = UITweener.Method.EaseInOut;
				if (audioClip && UIManager.playMusic) NGUITools.PlaySound(audioClip);
			}
			else
			{
				UIManager.stopMove = false;
				if (tweenTarget != null) TweenScale.Begin(tweenTarget.gameObject, 0.1f, mScale).method = UITweener.Method.EaseInOut;
			}
		}
	}
	void OnClick ()
	{
		if(!UIManager.isClickButton){
			Send();
		}
	}

	void Send ()
	{
		UIManager.stopMove = false;
		if (enabled){
			AdunionIns.Instance.ShowFullScreenAdCs("gamedefault");
		}
	}
}
