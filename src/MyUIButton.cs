/*
 * A button that grows its tween target by 10% on press and shrinks it back on release, and plays
 * its sound when music is on. On click it sends functionName, with this object's name as the
 * argument, to sendTarget. Press and click effects are skipped while UIManager.isClickButton is
 * set, and stopMove is set on press and cleared on release or send.
 */
using UnityEngine;

public class MyUIButton : MonoBehaviour
{
	public Transform sendTarget;
	public string functionName;
	public Transform tweenTarget;
	public AudioClip audioClip;
	
	Vector3 mScale;
	bool mStarted = false;
	
	void Start()
	{
		// The mStarted guard lets OnPress run Start early, so mScale is captured before the first
		// scale tween.
		if (!mStarted)
		{
			mStarted = true;
			if (tweenTarget != null) mScale = tweenTarget.localScale;
		}
	}
	
	void OnPress (bool isPressed){
		UIManager.stopMove = true;
		if(!UIManager.isClickButton){
			if (isPressed)
			{
				if (!mStarted) Start();
				// Scales to 1.1 times the size recorded in Start, not the current size, so
				// repeated presses do not compound.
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
		if (enabled)
				sendTarget.SendMessage(functionName, name, SendMessageOptions.DontRequireReceiver);
	}
}
