using UnityEngine;

/// <summary>
/// Base of the bosses: health from ObjectValue by level times the chosen difficulty, the guns,
/// the reward and the explosion.
/// </summary>
public class Boss : MonoBehaviour 
{
	public Flower[] flower;
	public GameObject reward;
	public GameObject explosion;
	public Transform explosionPos;
	public Material[] mat;
	
	[HideInInspector]
	public int maxBlood;
	[HideInInspector]
	public int blood;
	[HideInInspector]
	public string state;
	[HideInInspector]
	public float t;
	[HideInInspector]
	public Transform thisTransform;
	
	public void Init()
	{
		thisTransform = transform;
		maxBlood = ObjectValue.objValue.bossBlood[UIManager.curLevelID] * UIManager.gameFacilityValue;
		blood = maxBlood;
	}
	
	/// <summary>
	/// Sent by a bullet's hit, and called every frame of the player's skill; at 0 the state turns
	/// "dead" once.
	/// </summary>
	public void ApplyDamage(int damage)
	{
		if(blood > 0)
		{
			blood -= damage;
			if(blood <= 0)
			{
				blood = 0;
				state = "dead";
			}
		}
	}
	
	/// <summary>
	/// Where the ray from the game camera through pos meets the flight height.
	/// </summary>
	public Vector3 Perspective(Vector3 pos)
	{
		Vector3 cameraPos = UIManager.UIManagerScript.gameCameraTrans.position;
		Ray ray = new Ray(cameraPos, pos - cameraPos);
		if(ray.direction.y == 0)
		{
			return pos;
		}
		return ray.GetPoint((UIManager.UIManagerScript.control.position.y - cameraPos.y) / ray.direction.y);
	}
}
