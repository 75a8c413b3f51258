/*
 * Runs one boss as a string state machine in Update while the game is running. Move states start
 * an idle clip on the parent's Animation. Anima states count t to open weapon windows and advance
 * when the clip ends, so after one pass the cycle alternates between move02 and move03. The dead
 * state pays out once, ends the level as a win and hands over to destroy, where Fall drops the
 * body until it explodes.
 */
using UnityEngine;

public class Boss01 : Boss 
{
	public ParticleEmitter fireParticle;
	public Transform parent;
	 
	private Animation anima;
	
	
	void Start () 
	{
		Init();
		
		// The Animation is read from parent, not from this object, so every clip call below acts
		// on the parent.
		anima = parent.animation;
		
		state = "move01";
		
		UIManager.npcBoss = new Transform[]{thisTransform};
	}

	float fallSpeed;
	void Update () 
	{
		if(UIManager.UIManagerScript.uiState == UIManager.UISTATE.GameRun)
		{
			if((PCManager.pcSkill == true) && thisTransform.gameObject.layer == 8)
			{
				ApplyDamage(PCManager.pcSkillDamage);
			}
			
			parent.Translate(Vector3.forward * Time.deltaTime * 6, Space.World);
			
			switch(state)
			{
				// This state runs for one frame only because it switches to destroy at its end, so
				// the unlock, achievement, reward and 300 points are granted once.
				case "dead":
					if(UIManager.openAllLevels == 0)
					{
						UIManager.UIManagerScript.InsUnlockLevels();
					}
					UIManager.ChangeAchievement(0);
					if(reward)
					{
						ObjectBuffer.InstantiateObject(reward, Perspective(thisTransform.position), Quaternion.identity);
					}
					UIManager.AddScore(300);
					anima.Stop();
					fireParticle.emit = false;
					flower[0].enabled = false;
					UIManager.UIManagerScript.GameOver(UIManager.UISTATE.GameWin);
					state = "destroy";
				break;
				case "destroy":
					Fall();
					// Below y 30 the body explodes at explosionPos and is removed; until then Fall
					// keeps it dropping.
					if(thisTransform.position.y < 30)
					{
						if(explosion)
						{
							Instantiate(explosion, explosionPos.position, Quaternion.identity);
						}
						Destroy(gameObject);
					}
				break;
				case "waitDestroy":
					thisTransform.Rotate(Vector3.right * Time.deltaTime * 20);
					thisTransform.Translate(thisTransform.forward * Time.deltaTime * 10, Space.World);
					
					if(thisTransform.position.y < 10)
					{
						if(explosion)
						{
							Instantiate(explosion, explosionPos.position, Quaternion.identity);
						}
					}
				break;
				
				case "move01":
					anima.Play("idle");
					state = "anima01";
				break;
				case "move02":
					anima.Play("idle0");
					state = "anima02";
					fireParticle.emit = false;
				break;
				case "move03":
					anima["idle1"].speed = 0.5f;
					anima.Play("idle1");
					state = "anima03";
					flower[0].enabled = false;
				break;
			
				case "anima01":
					t += Time.deltaTime;
					// A state lasts at least one second even if its clip is already over, and t
					// restarts at 0 on each hand-over, so a weapon window such as 4–6 s here is
					// reached only if the clip runs that long.
					if(t >= 1 && !anima.IsPlaying("idle"))
					{
						t = 0;
						state = "move02";
					}
					if(t > 4 && t < 6)
					{
						flower[0].enabled = true;
					}
				break;
				case "anima02":
					t += Time.deltaTime;
					if(t >= 1 && !anima.IsPlaying("idle0"))
					{
						t = 0;
						state = "move03";
					}
					if(t > 3 && t < 5)
					{
						flower[0].enabled = true;
					}
				break;
				case "anima03":
					t += Time.deltaTime;
					if(t >= 1 && !anima.IsPlaying("idle1"))
					{
						t = 0;
						state = "move02";
					}
					if(t > 2 && t < 4)
					{
						fireParticle.emit = true;
					}
				break;
			}
		}
	}
	
	void Fall()
	{
		// fallSpeed grows by one each frame up to 10, so the fall speeds up over the first ten
		// frames and then holds at 10 units per second.
		if(fallSpeed < 10)
		{
			fallSpeed ++;
		}
		thisTransform.Translate(-Vector3.up * fallSpeed * Time.deltaTime, Space.World);
		thisTransform.Rotate(thisTransform.forward, Time.deltaTime * 180.0f, Space.World);
		thisTransform.Translate(thisTransform.forward * 10 * Time.deltaTime, Space.World);
		// The pitch axis is built from the current x and y angles with roll zeroed, so the spin
		// added two lines above does not tilt it.
		thisTransform.Rotate(Quaternion.Euler(thisTransform.eulerAngles.x, thisTransform.eulerAngles.y, 0) * -Vector3.right, Time.deltaTime * -30.0f, Space.World);
	}
}
