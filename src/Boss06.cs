/*
 * Runs a boss that plays an entry clip, then a looping attack whose guns follow the remaining
 * share of health. On death it fades out by raising a material's _Amount while the parent sinks.
 */
using UnityEngine;


public class Boss06 : Boss 
{

	public ParticleEmitter[] emitter;	

	public Transform parent;

	

	public Animation anim;

	

	float amount;

	

	void Start () 

	{

		// _Amount starts at 0; waitDestroy raises it to 1 before the object is removed.
		mat[2].SetFloat("_Amount", 0);

		

		Init();



		state = "move1";

		anim.Play("Boss06_01");

		UIManager.npcBoss = new Transform[]{thisTransform};

	}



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

				case "move1":

					// move1 waits until the entry clip is reported playing and move2 waits until
					// it stops, so the attack clip starts only after the entry clip has run.
					if(anim.IsPlaying("Boss06_01"))

					{

						state = "move2";

					}

				break;

				case "move2":

					if(!anim.IsPlaying("Boss06_01"))

					{

						anim.Play("Boss06");

						

						flower[0].enabled = true;

						state = "shoot1";

					}

				break;

				

				case "shoot1":

					// The guns change as the share of health left falls below 0.7, 0.5 and 0.3.
					if(((float)blood / maxBlood) < 0.3f)

					{

						flower[0].enabled = true;

						flower[1].enabled = true;

					}

					else if(((float)blood / maxBlood) < 0.5f)

					{

						flower[1].enabled = false;

					}

					else if(((float)blood / maxBlood) < 0.7f)

					{

						// At 0.6, for example, flower[0] is off and flower[1] on; above 0.7 no
						// branch runs and flower[0] stays on from move2.
						flower[0].enabled = false;

						flower[1].enabled = true;

					}

				break;

				

				case "dead":

					if(reward)

					{

						ObjectBuffer.InstantiateObject(reward, Perspective(thisTransform.position), Quaternion.identity);

					}

					UIManager.AddScore(300);

					UIManager.UIManagerScript.GameOver(UIManager.UISTATE.GameWin);

					anim.Stop();

					state = "waitDestroy";

					flower[0].enabled = false;

					flower[1].enabled = false;

					emitter[0].emit = false;

					emitter[1].emit = false;

				break;

				

				case "waitDestroy":

					parent.Translate(Vector3.down * Time.deltaTime * 6, Space.World);

					

					// At 0.6 per second, _Amount reaches 1 after about 1.7 s, when the object is
					// destroyed.
					amount += Time.deltaTime * 0.6f;

					if(amount > 1)

					{

						amount = 1;

						Destroy(gameObject);

					}

					mat[2].SetFloat("_Amount", amount);

				break;

			}

		}

	}

}
