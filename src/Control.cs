/*
 * Moves this object forward at moveSpeed units per second during level selection and play. During
 * play, while the player is shooting, it also slides sideways toward a player who is near the left
 * or right quarter of the screen.
 */
using UnityEngine;

public class Control : MonoBehaviour {
	float ShakeDistance;
	Transform thisTransform;
	public float moveSpeed = 3f;
	void Start () {
		thisTransform = transform;
	}
	void LateUpdate () {
		if(UIManager.UIManagerScript.uiState == UIManager.UISTATE.SelectLevels) {
			thisTransform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
		} else if(UIManager.UIManagerScript.uiState == UIManager.UISTATE.GameRun) {
			thisTransform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);
			
			if(PCManager.PCManagerScript.pcState == PCManager.PCSTATE.shoot) {
				Vector3 screenPos = Camera.mainCamera.WorldToScreenPoint(PCManager.PCManagerScript.pcObj.position);
				// ShakeDistance tracks the net sideways slide, made at 15 units per second, and
				// caps it near ±5; on an 800-pixel screen, for example, a player x below 200
				// slides left.
				if(screenPos.x < Screen.width * 0.25f && ShakeDistance > -5) {
					ShakeDistance -= Time.deltaTime * 15;
					thisTransform.Translate(-thisTransform.right.normalized * 15 * Time.deltaTime); 
				}
				if(screenPos.x > Screen.width * 0.75f && ShakeDistance < 5) {
					ShakeDistance += Time.deltaTime * 15;
					thisTransform.Translate(thisTransform.right.normalized * 15 * Time.deltaTime); 
				}
			}
		}
	}
}
