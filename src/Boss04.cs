/*
 * Runs a parts-based boss as a string state machine: it eases the control's height toward 50,
 * halts the control once the boss is low enough on screen, slides the boss sideways, then exposes
 * every part and waits until none is on layer 8 to end the level as a win.
 */
using UnityEngine;

public class Boss04 : Boss 
{
	public GameObject[] obj;
	
	
	void Start () 
	{
		Init();
		state = "move";
	}

	void MyDead(string name)
	{

	}

	void Update () 
	{
		if(UIManager.UIManagerScript.uiState == UIManager.UISTATE.GameRun)
		{
			switch(state)
			{
				case "move":
					// Lerp by Time.deltaTime closes that fraction of the gap each frame, e.g. from
					// y 70 with a 0.02 s frame it moves to 69.6; the state changes once y drops
					// under 54.
					UIManager.UIManagerScript.control.position = new Vector3(UIManager.UIManagerScript.control.position.x, Mathf.Lerp(UIManager.UIManagerScript.control.position.y, 50, Time.deltaTime), UIManager.UIManagerScript.control.position.z);
					 
					if(UIManager.UIManagerScript.control.position.y < 54)
					{
						state = "move1";
					}
				break;
				case "move1":
					if(UIManager.UIManagerScript.gameCamera.WorldToScreenPoint(thisTransform.position).y <= Screen.height * 0.6f)
					{
						UIManager.UIManagerScript.controlScript.moveSpeed = 0;
						state = "move2";
					}
				break;
				
				case "move2":
					thisTransform.Translate(-Vector3.right * Time.deltaTime * 15);
					if(thisTransform.position.x > -10)
					{
						state = "shoot1";
						for(int i = 0; i < flower.Length; i ++)
						{
							flower[i].enabled = true;
						}
						
						// The array is sized from flower.Length but filled from obj, so obj needs
						// at least as many entries as flower.
						UIManager.npcBoss = new Transform[flower.Length];
						for(int i = 0; i < flower.Length; i ++)
						{
							UIManager.npcBoss[i] = obj[i].transform;
							obj[i].layer = 8;
						}
					}
				break;
				
				case "shoot1":
					for(int i = 0; i < flower.Length; i ++)
					{
						// return leaves Update, so nothing below runs while any part is still on
						// layer 8.
						if(obj[i].layer == 8)
						{
							return;
						}
					}
					
					UIManager.UIManagerScript.controlScript.moveSpeed = 6;
					UIManager.UIManagerScript.GameOver(UIManager.UISTATE.GameWin);
					
					if(reward)
					{
						ObjectBuffer.InstantiateObject(reward, Perspective(thisTransform.position), Quaternion.identity);
					}
					UIManager.AddScore(300);
					state = "dead";
				break;
				case "dead":
					thisTransform.Translate(-Vector3.right * Time.deltaTime * 15);
				break;
			}
		}
	}
}
