/*
 * Spawns one random pooled prop here, then removes itself; levels up to 4 never pick the last two
 * entries.
 */
using UnityEngine;

public class RandomProps : MonoBehaviour {
	public GameObject[] propObj;
	
	void Start () {
		if (UIManager.curLevelID <= 4) {	
			ObjectBuffer.InstantiateObject (propObj[Random.Range(0, propObj.Length - 2)], transform.position, 
				Quaternion.identity);
		} else {
			ObjectBuffer.InstantiateObject (propObj[Random.Range(0, propObj.Length)], transform.position, 
				Quaternion.identity);
		}
		Destroy (gameObject);
	}
}
