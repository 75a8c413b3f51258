using UnityEngine;

[System.Serializable]
public class PC {
	public int fireLevel;
	public int fireType;
	public int fireAtt;
	public int fireAttFull;
	public int dodgeAtt;
	public int dodgeAttFull;
	public int armorAtt;
	public int armorAttFull;
	public int[] attUpCoins;
	public int buyFire;
	public int buyPreFire;
}

/// <summary>
/// The player: the planes' data, the plane's birth and death, its health, fire and skill.
/// </summary>
public class PCManager : MonoBehaviour {
	public enum PCSTATE {
		birth,
		shoot,
		dead,
	}
	public static PCManager PCManagerScript;
	public static int life = 1;
	public static int blood = 100;
	public static bool pcSkill;
	public static int pcSkillDamage = 10;
	
	public PC[] pc;
	[HideInInspector]
	public int currentPC;
	[HideInInspector]
	public PCSTATE pcState;
	public Transform pcObj;
	public GameObject wingman;
	
	float birthTime;
	float skillTime;
	
	void Awake() {
		PCManagerScript = this;
	}
	
	void Update() {
		if(UIManager.UIManagerScript.uiState != UIManager.UISTATE.GameRun) {
			return;
		}
		if(!pcObj) {
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if(player) {
				pcObj = player.transform;
			}
		}
		// The skill lasts 2 seconds of play.
		if(pcSkill) {
			skillTime += Time.deltaTime;
			if(skillTime >= 2) {
				pcSkill = false;
			}
		}
		switch(pcState) {
			case PCSTATE.birth:
				// A new plane comes in with full health and starts shooting after 1 second.
				blood = 100;
				birthTime += Time.deltaTime;
				if(birthTime >= 1) {
					birthTime = 0;
					pcState = PCSTATE.shoot;
				}
				break;
			case PCSTATE.shoot:
				if(blood <= 0) {
					life --;
					if(life > 0) {
						pcState = PCSTATE.birth;
					} else {
						pcState = PCSTATE.dead;
						UIManager.UIManagerScript.GameOver(UIManager.UISTATE.GameFail);
					}
				}
				break;
		}
	}
	
	public static void AddBlood(int add) {
		blood = Mathf.Min(blood + add, 100);
	}
	
	public void Skill() {
		pcSkill = true;
		skillTime = 0;
	}
	
	/// <summary>
	/// Every enemy bullet on screen goes back to the pool.
	/// </summary>
	public void DestroyBullet() {
		GameObject[] bullets = GameObject.FindGameObjectsWithTag("NpcBulletTag");
		for(int i = 0; i < bullets.Length; i ++) {
			ObjectBuffer.DestroyBufferObject(bullets[i]);
		}
	}
	
	public void ChangeType() {
		pc[currentPC].fireType = (pc[currentPC].fireType + 1) % 3;
	}
	
	public void FireUp() {
		if(pc[currentPC].fireLevel < 4) {
			pc[currentPC].fireLevel ++;
		}
	}
	
	public void FireDown() {
		if(pc[currentPC].fireLevel > 0) {
			pc[currentPC].fireLevel --;
		}
	}
	
	public void TypeUp() {
		if(pc[currentPC].fireType < 2) {
			pc[currentPC].fireType ++;
		}
	}
	
	public void TypeDown() {
		if(pc[currentPC].fireType > 0) {
			pc[currentPC].fireType --;
		}
	}
	
	/// <summary>
	/// 1 shows the wingman, 0 hides it.
	/// </summary>
	public void Wingman01(int show) {
		NGUITools.SetActive(wingman, show == 1);
	}
	
	/// <summary>
	/// Full fire for the current plane; the level before it is kept in buyPreFire.
	/// </summary>
	public void BuyFire() {
		pc[currentPC].buyPreFire = pc[currentPC].fireLevel;
		pc[currentPC].buyFire = 1;
		pc[currentPC].fireLevel = 4;
	}
}
