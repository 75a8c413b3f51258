using UnityEngine;

public class TerrainCollision : MonoBehaviour {
	public GameObject destroyParticle;
	public GameObject destroyParticle1;
	Transform thisTransform;
	Ray ray;
	float angle;
	float height;
	void Start () {
		thisTransform = transform;
	}
	public void OnTriggerEnter (Collider other) {
		if (other.name == "Boss") {
			if (destroyParticle1) {
				Instantiate(destroyParticle1, CountTarget(other.transform), Quaternion.identity);
			}
			// The Boss collider's parent is destroyed, which removes the whole boss object.
			Destroy(other.gameObject.transform.parent.gameObject);						
		} else if(other.tag == "NpcPlaneTag") {
			if (destroyParticle) {
				Instantiate(destroyParticle, other.transform.position, Quaternion.identity);
			}
			Destroy(other.transform.parent.gameObject);			
		}
	}
	void Update () {
		thisTransform.position += Vector3.up *  0;
	}
	
	/// <summary>
	/// This finds the point along the camera ray to the target at a vertical drop of height=10 below
	/// the camera. For example, at a 60° angle from down, the distance is 10/cos60° = 20.
	/// </summary>
	public Vector3 CountTarget(Transform tra) {
		ray = new Ray(UIManager.UIManagerScript.gameCameraTrans.position, tra.position - UIManager.UIManagerScript.gameCameraTrans.position);
		angle = Vector3.Angle(ray.direction, Vector3.down);
		height = 10;
		return ray.GetPoint(height / Mathf.Cos(angle / 180 *  3.1415926f));
	}
}
