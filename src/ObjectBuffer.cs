/*
 * Pools prefab instances: each Buffer creates bufferSize inactive copies under a parent object,
 * and ObjectBuffer maps each prefab to its Buffer so that InstantiateObject can reuse an inactive
 * copy, placing and activating it. When every pooled copy is active, an extra copy named
 * "CanDestroy" is made, and DestroyBufferObject destroys that copy instead of deactivating it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Buffer {
	public GameObject prefab;
	public int bufferSize;
	int index;
	GameObject[] objects;
	[HideInInspector]
	public GameObject obj;
	[HideInInspector]
	public GameObject objParent;
	public void Init() {
		objects = new GameObject[bufferSize];
		objParent = new GameObject(prefab.name);
		for(int i = 0; i < bufferSize; i ++) {
			objects[i] = Object.Instantiate(prefab) as GameObject;
			objects[i].transform.parent = objParent.transform;
			objects[i].SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Scans up to bufferSize slots starting at index. For example, with size 3, index 1, slots 1
	/// and 2 active and slot 0 free, it returns slot 0 and leaves index at 1.
	/// </summary>
	public GameObject GetGameObject(){
		for(int i = 0; i < bufferSize; i ++) {
			obj = objects[index];
			if(!obj.active){
				break;
			}
			index = (index + 1) % bufferSize;
		}
		if(obj.active) {
			obj = Object.Instantiate(prefab) as GameObject;
			obj.SetActiveRecursively(false);
			obj.name = "CanDestroy";
			obj.transform.parent = objParent.transform;
			return obj;
		} else {
			index = (index + 1) % bufferSize;
			return obj;
		}
	}
}

public class ObjectBuffer : MonoBehaviour {
	static ObjectBuffer objectBuffer;
	static Hashtable hash = new Hashtable();
	public Buffer[] buffer;
	static Transform thisTransform;
	void Awake() {
		objectBuffer = this;
		thisTransform = transform;
		hash = new Hashtable();
		for(int i = 0; i < buffer.Length; i ++) {
			buffer[i].Init();
			buffer[i].objParent.transform.parent = thisTransform;
			// Hashtable.Add throws if the same prefab appears in two buffers.
			hash.Add(buffer[i].prefab, i);
		}
	}
	public static GameObject InstantiateObject(GameObject prefab, Vector3 pos, Quaternion rotation) {
		GameObject targetGameObject = null;
		if(hash.ContainsKey(prefab)) {
			targetGameObject = objectBuffer.buffer[(int)hash[prefab]].GetGameObject();
			targetGameObject.transform.position = pos;
			targetGameObject.transform.rotation = rotation;
			targetGameObject.SetActiveRecursively(true);
		} else {
			print(prefab + " is null");
		}
		return targetGameObject;
	}
	public static void DestroyBufferObject (GameObject obj) {
		if(obj.name == "CanDestroy") {
			Destroy(obj);
		} else {
			obj.SetActiveRecursively(false);
		}
	}
}
