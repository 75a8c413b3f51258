/*
 * Signals the parent on TriggerEnter-tagged contacts and destroys itself on TriggerExit-tagged
 * ones.
 */
using UnityEngine;

public class Collision : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		if (other.tag == "TriggerEnter") {
			transform.parent.SendMessage("TriggerEnter");
		}
		if (other.tag == "TriggerExit") {
			Destroy (gameObject);
		}
	}
}
