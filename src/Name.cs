/*
 * Serializable holder for a UISprite array, grouped in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class Name{
	public UISprite[] name;
}
