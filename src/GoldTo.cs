/*
 * Adds gold, parsed from a string argument, to the shared total.
 */
using UnityEngine;

public class GoldTo : MonoBehaviour {

	private void addCoin(string gold){
		// int.Parse throws on text that is not a whole number.
		UIManager.AddGold(int.Parse(gold));
	}
}
