/*
 * Destroys this object when a DestroyThis message or call arrives.
 */
using UnityEngine;

public class TexEffects : MonoBehaviour {
	void DestroyThis() {
		Destroy(gameObject);
	}
}
