/*
 * Moves this object forward at moveSpeed units per second, only while the game is running.
 */
using UnityEngine;

public class Move : MonoBehaviour {
	public float moveSpeed;
	
	Transform thisTransform;
	void Start () {
		thisTransform = transform;
	}
	
	void LateUpdate () {
		if(UIManager.UIManagerScript.uiState == UIManager.UISTATE.GameRun) {
			thisTransform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
		}
	}
}
