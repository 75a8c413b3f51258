using UnityEngine;
using System.Collections;

[System.Serializable]
public class ExplosionPart {
	public GameObject gameObject;
	//spawn delay
	public float delay = 0.0f;
	//set true if the explosion is for HQ only
	public bool hqOnly = false;
	//height offset of the spawned part above the object
    public float yOffset = 0;
}

public class ExploControl : MonoBehaviour {

	public ExplosionPart[] ambientEmitters;
	public AudioClip exploClip;
	public float volume = 1.0f;
	
	private void Start () {
		float maxDelay = 0;
		if (exploClip) {
			UIManager.PlaySound(exploClip, volume);
		}
		for(int i=0; i<ambientEmitters.Length; i++) {
			StartCoroutine( InstantiateDelayed(ambientEmitters[i]) );
			// The lifetime covers the longest delay, plus particle energy for a part with an
			// emitter, with 0.5 seconds added on top.
			maxDelay = Mathf.Max ( maxDelay,  ambientEmitters[i].delay);
			if(ambientEmitters[i].gameObject.particleEmitter)
				maxDelay = Mathf.Max ( maxDelay,  ambientEmitters[i].delay + ambientEmitters[i].gameObject.particleEmitter.maxEnergy);
		}
		// The root object is destroyed after that time. The parts it spawned are separate
		// instances.
		Destroy(gameObject, maxDelay + 0.5f);
		
	}
	
	IEnumerator InstantiateDelayed (ExplosionPart part) {
		yield return new WaitForSeconds(part.delay);
		Instantiate(part.gameObject, transform.position + Vector3.up * part.yOffset, Quaternion.identity);
	}
}
