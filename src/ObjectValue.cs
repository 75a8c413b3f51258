/*
 * Publishes this instance's bossBlood array through the static objValue once started.
 */
using UnityEngine;

public class ObjectValue : MonoBehaviour {
	public int[] bossBlood;
	public static ObjectValue objValue;
	void Start() {
		objValue = this;
	}
}
