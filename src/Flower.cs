using UnityEngine;

/// <summary>
/// A boss gun: while enabled and the game runs, it fires one pooled bullet from its own position
/// and rotation every intervalTime seconds.
/// </summary>
public class Flower : MonoBehaviour 
{
	public GameObject bullet;
	public float intervalTime = 3;
	
	float t;
	
	void Update()
	{
		if(UIManager.UIManagerScript.uiState == UIManager.UISTATE.GameRun)
		{
			t += Time.deltaTime;
			if(t >= intervalTime)
			{
				t = 0;
				ObjectBuffer.InstantiateObject(bullet, transform.position, transform.rotation);
			}
		}
	}
}
