/*
 * Extends a track of segments each time TriggerEnter is received: first every cycle1 entry in
 * order, then random cycle2 entries, each placed further along local z by its length.
 */
using UnityEngine;

[System.Serializable]
public class Cycle {
	public Transform obj;
	public float length;	
}
public class GeomorphicCycle : MonoBehaviour {
	public Cycle[] cycle1, cycle2;
	public float currentLength;
	
	int cycle1Index = 0, cycle2Index = 0;
	
	Transform segment;
	/// <summary>
	/// currentLength grows before placement, so starting from 0 a segment of length 20 sits at
	/// z=20; once cycle1 is used up, an empty cycle2 stops Control's movement instead.
	/// </summary>
	void TriggerEnter () {
		if(cycle1Index < cycle1.Length) {
			currentLength += cycle1[cycle1Index].length;
			segment = Instantiate(cycle1[cycle1Index].obj) as Transform;
			segment.parent = transform;
			segment.localPosition = new Vector3(0, 0, currentLength);
			segment.localScale = Vector3.one;
			cycle1Index ++ ;
		} else {
			if(cycle2.Length == 0) {
				UIManager.UIManagerScript.controlScript.moveSpeed = 0;
			} else {
				cycle2Index = Random.Range(0, cycle2.Length);
				currentLength += cycle2[cycle2Index].length;
				segment = Instantiate(cycle2[cycle2Index].obj) as Transform;
				segment.parent = transform;
				segment.localPosition = new Vector3(0, 0, currentLength);
				segment.localScale = Vector3.one;
			}
		}
	}
}
