/*
 * Runs a multi-stage boss. After easing the player control's height toward 60, Update backs the
 * boss down the screen in steps, stopping at 90%, 70%, 50%, 30% and then 0% of screen height. Each
 * stop puts a group of obj parts on layer 8, lists them in UIManager.npcBoss and enables the
 * matching flower guns; the next move begins only when that group's layers read 0. MyDead switches
 * off the gun and rotation clip for a named part, and the last group's fall ends the level and
 * starts Explosion.
 */
using UnityEngine;
using System.Collections;

public class Boss07 : Boss 
{
	public Transform[] ep;
	
	
	public Transform axi;
	public GameObject[] obj;
	
	public Animation[] anima;
	
	
	void Start () 
	{
		Init();
		state = "move1";
	}

	void MyDead(string name)
	{
		// Part names map to their gun and, for four of them, to a rotation clip; BOSS07_04 has no
		// clip.
		if(name == "BOSS07_16")
		{
			anima[0].Stop("Rotate01");
			flower[0].enabled = false;
		}
		else if(name == "BOSS07_15")
		{
			anima[1].Stop("Rotate02");
			flower[1].enabled = false;
		}
		else if(name == "BOSS07_04")
		{
			flower[17].enabled = false;
		}
		else if(name == "BOSS07_03")
		{
			anima[2].Stop("Rotate01");
			flower[18].enabled = false;
		}
		else if(name == "BOSS07_02")
		{
			anima[3].Stop("Rotate02");
			flower[19].enabled = false;
		}
		else
		{
			// Any other name is parsed as a flower index, so it must be a numeric string within
			// flower's range or int.Parse or the array access throws.
			flower[int.Parse(name)].enabled = false;
		}
	}

	void Update () 
	{
		if(UIManager.UIManagerScript.uiState == UIManager.UISTATE.GameRun)
		{
			thisTransform.Translate(Vector3.forward * Time.deltaTime * 6, Space.World);
			
			switch(state)
			{
				case "move1":
					UIManager.UIManagerScript.control.position = new Vector3(UIManager.UIManagerScript.control.position.x, Mathf.Lerp(UIManager.UIManagerScript.control.position.y, 60, Time.deltaTime), UIManager.UIManagerScript.control.position.z);
					 
					if(UIManager.UIManagerScript.control.position.y < 64)
					{
						state = "move2";
					}
				break;
				
				case "move2":
					if(UIManager.UIManagerScript.gameCamera.WorldToScreenPoint(thisTransform.position).y >= Screen.height * 0.9f)
					{
						thisTransform.Translate(Vector3.back * Time.deltaTime * 20);
					}
					else
					{
						UIManager.npcBoss = new Transform[]{obj[0].transform, obj[1].transform};
						state = "shoot1";
						
						obj[0].layer = 8;
						obj[1].layer = 8;
						
						anima[0].Play("Rotate01");
						anima[1].Play("Rotate02");
						
						flower[0].enabled = true;
						flower[1].enabled = true;
					}
				break;
				
				case "shoot1":
					// Guns fire in a 6 s cycle: on for the first 4 s and off from 4 to 6. At 6, t
					// resets and only parts still on layer 8 get their gun and clip back.
					t += Time.deltaTime;
					if(t > 6)
					{
						t = 0;
						if(obj[0].layer == 8)
						{
							flower[0].enabled = true;
							anima[0].Play("Rotate01");
						}
						
						if(obj[1].layer == 8)
						{
							anima[1].Play("Rotate02");
							flower[1].enabled = true;
						}
					}
					else if(t > 4)
					{
						flower[0].enabled = false;
						flower[1].enabled = false;
					}
					
					// This is checked every frame regardless of the timer, so the stage ends as
					// soon as both parts read layer 0.
					if(obj[0].layer == 0 && obj[1].layer == 0)
					{
						t = 0;
						state = "move3";
					}
				break;
				
				case "move3":
					if(UIManager.UIManagerScript.gameCamera.WorldToScreenPoint(thisTransform.position).y >= Screen.height * 0.7f)
					{
						thisTransform.Translate(Vector3.back * Time.deltaTime * 10);
					}
					else
					{
						state = "shoot2";
						for(int i = 2; i < 7; i ++)
						{
							flower[i].enabled = true;
						}
						
						for(int i = 2; i < 7; i ++)
						{
							obj[i].layer = 8;
						}
						UIManager.npcBoss = new Transform[]{obj[2].transform, obj[3].transform, obj[4].transform, obj[5].transform, obj[6].transform};
					}
				break;
				
				case "shoot2":
					// return leaves Update, so the state stays shoot2 until all five parts read
					// layer 0.
					for(int i = 2; i < 7; i ++)
					{
						if(obj[i].layer != 0)
						{
							return;
						}
					}
					
					state = "move4";
				break;
				
				
				case "move4":
					if(UIManager.UIManagerScript.gameCamera.WorldToScreenPoint(thisTransform.position).y >= Screen.height * 0.5f)
					{
						thisTransform.Translate(Vector3.back * Time.deltaTime * 10);
					}
					else
					{
						state = "shoot3";
						for(int i = 7; i < 15; i ++)
						{
							flower[i].enabled = true;
						}
						
						UIManager.npcBoss = new Transform[]{obj[7].transform, obj[8].transform,obj[9].transform, obj[10].transform, obj[11].transform, obj[12].transform, obj[13].transform, obj[14].transform};
						
						for(int i = 7; i < 15; i ++)
						{
							obj[i].layer = 8;
						}
					}
				break;
				
				case "shoot3":
					for(int i = 7; i < 15; i ++)
					{
						if(obj[i].layer != 0)
						{
							return;
						}
					}
					
					state = "move5";
				break;
				
				case "move5":
					if(UIManager.UIManagerScript.gameCamera.WorldToScreenPoint(thisTransform.position).y >= Screen.height * 0.3f)
					{
						thisTransform.Translate(Vector3.back * Time.deltaTime * 10);
					}
					else
					{
						state = "shoot4";
						obj[15].layer = 8;
						obj[16].layer = 8;
						obj[17].layer = 8;
						
						flower[15].enabled = true;
						flower[16].enabled = true;
						flower[17].enabled = true;
						
						UIManager.npcBoss = new Transform[]{obj[15].transform, obj[16].transform, obj[17].transform};
					}
				break;
				
				case "shoot4":
					// The gun mount keeps turning toward the player only while obj[17] is not on
					// layer 0.
					if(obj[17].layer != 0)
					{
						GunRotate();
					}
					
					if(obj[15].layer == 0 && obj[16].layer == 0 && obj[17].layer == 0)
					{
						state = "move6";
					}
				break;
				
				
				case "move6":
					// The threshold is 0, so the boss keeps backing until its screen position
					// falls below the bottom edge.
					if(UIManager.UIManagerScript.gameCamera.WorldToScreenPoint(thisTransform.position).y >= Screen.height * 0)
					{
						thisTransform.Translate(Vector3.back * Time.deltaTime * 10);
					}
					else
					{
						state = "shoot5";
						obj[18].layer = 8;
						obj[19].layer = 8;
						anima[2].Play("Rotate01");
						anima[3].Play("Rotate02");
						flower[18].enabled = true;
						flower[19].enabled = true;
						UIManager.npcBoss = new Transform[]{obj[18].transform, obj[19].transform};
					}
				break;
				
				
				case "shoot5":
					t += Time.deltaTime;
					if(t > 6)
					{
						t = 0;
						if(obj[18].layer == 8)
						{
							flower[18].enabled = true;
							anima[2].Play("Rotate01");
						}
						
						if(obj[19].layer == 8)
						{
							anima[3].Play("Rotate02");
							flower[19].enabled = true;
						}
					}
					else if(t > 4)
					{
						flower[18].enabled = false;
						flower[19].enabled = false;
					}
					
					if(obj[18].layer == 0 && obj[19].layer == 0)
					{
						t = 0;
						
						UIManager.UIManagerScript.GameOver(UIManager.UISTATE.GameWin);
						
						if(reward)
						{
							ObjectBuffer.InstantiateObject(reward, Perspective(thisTransform.position), Quaternion.identity);
						}
						UIManager.AddScore(300);
						// The payout runs once because state leaves shoot5 in the same frame; in
						// dead the boss then moves along its local forward.
						state = "dead";
						StartCoroutine(Explosion());
					}
				break;
				
				case "dead":
					thisTransform.Translate(Vector3.forward * Time.deltaTime * 10);
				break;
			}
		}
	}
	
	IEnumerator Explosion()
	{
		for(int i = 0; i < ep.Length; i ++)
		{
			Instantiate(explosion, ep[i].position, ep[i].rotation);
			yield return new WaitForSeconds(0.2f);
		}
		// After the last point the coroutine starts itself again, so explosions keep cycling over
		// ep every 0.2 s while the object is active.
		StartCoroutine(Explosion());
	}
	
	public void GunRotate()
	{
		if(PCManager.PCManagerScript.pcObj)
		{
			// This aims from Perspective(axi.position) to the player and keeps only the yaw. Slerp
			// with Time.deltaTime * 3 closes that share of the remaining angle each frame, e.g.
			// 0.06 of it with a 0.02 s frame.
			Quaternion rotation = Quaternion.LookRotation(PCManager.PCManagerScript.pcObj.position - Perspective(axi.position));
			axi.rotation = Quaternion.Slerp(axi.rotation, Quaternion.Euler(0, rotation.eulerAngles.y, 0), Time.deltaTime * 3);
		}
	}
}
