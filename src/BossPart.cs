using UnityEngine;

/// <summary>
/// A part of a boss that can be hit only while it is on layer 8; at 0 it goes back to layer 0 and
/// tells its boss with MyDead and its own name. Like a boss body, it takes the player's skill
/// damage every frame while the skill is on.
/// </summary>
public class BossPart : MonoBehaviour 
{
	public int blood;
	
	void Update()
	{
		if(UIManager.UIManagerScript.uiState == UIManager.UISTATE.GameRun && PCManager.pcSkill == true)
		{
			ApplyDamage(PCManager.pcSkillDamage);
		}
	}
	
	public void ApplyDamage(int damage)
	{
		if(gameObject.layer == 8)
		{
			blood -= damage;
			if(blood <= 0)
			{
				gameObject.layer = 0;
				SendMessageUpwards("MyDead", name);
			}
		}
	}
}
