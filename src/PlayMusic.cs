/*
 * Plays Audio at start at volume 0.6 when sound is enabled.
 */
using UnityEngine;

public class PlayMusic : MonoBehaviour {
	public AudioClip Audio;
	void Start () {
		if(Audio) {
			UIManager.PlaySound(Audio, 0.6f);
		}
	}
}
