// Small working replacement for the NGUI UI library: NGUITools, the helpers for showing and hiding
// hierarchies and playing interface sounds (no sound is output; the AudioSource keeps the state).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools {
	static GameObject mSoundObject;

	public static void SetActive(GameObject go, bool state) {
		if (go != null) go.SetActiveRecursively(state);
	}

	// Each child's hierarchy, not go itself.
	public static void SetActiveChildren(GameObject go, bool state) {
		if (go == null) return;
		List<Transform> children = new List<Transform>();
		foreach (Transform child in go.transform) children.Add(child);
		foreach (Transform child in children) child.gameObject.SetActiveRecursively(state);
	}

	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f); }

	public static AudioSource PlaySound(AudioClip clip, float volume) {
		if (clip == null) return null;
		if (mSoundObject == null) {
			mSoundObject = new GameObject("NGUI Sound");
			Object.DontDestroyOnLoad(mSoundObject);
		}
		AudioSource source = mSoundObject.GetComponent<AudioSource>();
		if (source == null) source = mSoundObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.Play();
		return source;
	}
}
