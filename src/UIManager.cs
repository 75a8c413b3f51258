/*
 * Runs the game's menus and shared state from one object that is kept across scene loads and
 * reached through the static UIManagerScript. A menu change instantiates the prefab for a UISTATE
 * under uiParent. Progress lives in static fields that GetData loads from PlayerPrefs and SaveData
 * writes back. Awake sets the static reference, Start loads data through
 * PCManager.PCManagerScript, and Init must follow each level load. Game endings are delayed with
 * Invoke and guarded by the static over flag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UIMenu{
	public Transform obj;
	public float depth;
	[HideInInspector]
	public Transform menu;
}

public class UIManager : MonoBehaviour {
	[HideInInspector]
	public static Transform[] npcBoss = new Transform[0];
	[HideInInspector]
	public Transform npcTanks, npcPlanes;
	/// <summary>
	/// Indexed by (int)UISTATE, so entries follow the enum's declaration order and must reach every
	/// state passed to UpdateMenu.
	/// </summary>
	public UIMenu[] currentMenu;
	public Transform uiParent;
	public Transform texEffectsParent;
	[HideInInspector]
	public Camera gameCamera;
	[HideInInspector]
	public Transform gameCameraTrans;
	public Camera uiCamera;
	[HideInInspector]
	public Transform control;
	[HideInInspector]
	public Control controlScript;			
	
	public enum UISTATE {
		WaitStart,
		MainMenu,
		SelectPlane,
		SelectLevels,
		Loading,
		GameRun,
		GamePause,
		GameSetting,
		GameWin,
		GameFail,
		GameShop,
		Help,
		About,
		GameAchievement,
	}
	public UISTATE uiState;
	
	[HideInInspector]
	public UISTATE preUIState;
	public static int curLevelID;
	public static GameObject uiAnimaObj;
	public static UIManager UIManagerScript;
	
	/// <summary>
	/// DontDestroyOnLoad keeps this object and the static UIManagerScript valid across scene
	/// changes; the starting menu follows the inspector's uiState.
	/// </summary>
	void Awake () {
		AdunionIns.Instance.InitAdunionInsCs();
		UIManagerScript = this;
		DontDestroyOnLoad(gameObject);	
		UpdateMenu(uiState);
	}
	
	#region Message
	public static bool isClickButton;
	public static string UIFocus; // 输入框焦点
	public static int score = 0;
	public static bool stopMove;
	/// <summary>
	/// Only a "Positive" result unlocks all levels, and it saves at once.
	/// </summary>
	private void ConfirmMessage(string result) {
		if(result == "Positive") {
			openAllLevels = 1;
			UIManagerScript.SaveData();
			Message.TipMessage("Unlock Success");
		}
	}
	/// <summary>
	/// skillPropType 0 to 3 adds 5 to that skill and 4 adds 5 to all of them; for example,
	/// {5,2,0,0} with 4 becomes {10,7,5,5}. Any other value falls outside skillNum.
	/// </summary>
	private void SkillMessage(string result) {
		UIFocus = string.Empty;
		if(result == "Positive") {
			if(skillPropType == 4) {
				skillNum[0] += 5;
				skillNum[1] += 5;
				skillNum[2] += 5;
				skillNum[3] += 5;
			} else {
				skillNum[skillPropType] += 5;	
			}
			
			UIManagerScript.SaveData();
		}
	}
	/// <summary>
	/// Gives the same grant, but only after LessGold(2000) succeeds; otherwise nothing is added and
	/// a tip shows.
	/// </summary>
	private void SkillMessage1(string result) {
		UIFocus = string.Empty;
		if(result == "Positive") {
			if(LessGold(2000)) {
				if(skillPropType == 4) {
					skillNum[0] += 5;
					skillNum[1] += 5;
					skillNum[2] += 5;
					skillNum[3] += 5;
				} else {
					skillNum[skillPropType] += 5;	
				}
				
				UIManagerScript.SaveData();
			} else {
				Message.TipMessage("Low Coins");
			}
		}
	}
	
	#endregion
	
	//gift
	public Transform giftObj;
	[HideInInspector]
	public Transform curGiftObj;
	/// <summary>
	/// Whole seconds, counted down by Update while positive.
	/// </summary>
	public static int giftTime = 0;
	/// <summary>
	/// Parallel arrays indexed by getGiftIndex, holding the time and coin values of each step.
	/// </summary>
	public static int[] getGiftTime = new int[]{70, 150, 400};
	public static int[] getGiftCoins = new int[]{100, 600, 1500};
	public static int getGiftIndex = 0;
	float giftT = 0;
	/// <summary>
	/// One 0/1 flag per achievement, parallel to AchievementTip; both hold 8 entries.
	/// </summary>
	public static int[] GameAchievement = new int[8];
	static string[] AchievementTip = new string[]{"Congratulations,Achieve Recruit", "Congratulations,Achieve Savior", 
		"Congratulations,Achieve First Blood", "Congratulations,Achieve Reviver", 
		"Congratulations,Achieve Recharge", "Congratulations, Achieve the King of Destruction", 
		"Congratulations,Achieve Air Overlord", "Congratulations,Achieve Legendary Machinery"};
	
	public static int hitEnemyNum;
	public static bool bossOver;
	public static int ScreenNpcNum = 0;
	public static int gameFacilityValue = 1;
	public static int FacilityValue = 1;
	public static bool playMusic = false;
	/// <summary>
	/// Per-type kill counts for ids 0 to 5, cleared by Init.
	/// </summary>
	public static int[] enemyNum = new int[6];
	/// <summary>
	/// 20000 is also the fallback when no saved golds value exists.
	/// </summary>
	public static int golds = 20000;
	/// <summary>
	/// GetData forces slot 0 of planeUnlock and of levelUnlock to 1; the other slots come from
	/// saved data.
	/// </summary>
	public static int[] planeUnlock = new int[4];
	public static int[] levelUnlock = new int[10];
	public static int activateTip = 0;
	IEnumerator Start() {
        GetData();
		// Set after GetData, so the saved openAllLevels value is replaced by 1 for this session.
		openAllLevels = 1;
		
		string url;
		if (Application.platform == RuntimePlatform.Android)
		{
			url = Application.streamingAssetsPath + "/SDKAffirm.txt";
		} else {
			url = "file://" + Application.streamingAssetsPath + "/SDKAffirm.txt";
		}
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
		{
			SDKAffirm = www.text;
		}
	}
	public static int skillPropType;
	public static int[] skillNum = new int[]{5, 2, 0, 0};
	public static int openAllLevels = 1;
	public static int openLevels = 2;
	public GameObject unlockLevelsObj;
	
	/// <summary>
	/// i must be 0 to 7; the tip shows only the first time a flag turns on.
	/// </summary>
	public static void ChangeAchievement(int i) {
		if(GameAchievement[i] == 0) {
			GameAchievement[i] = 1;
			Message.TipMessage(AchievementTip[i]);
		}
	}
	
	/// <summary>
	/// Creates at most one gift panel; while curGiftObj exists, further calls do nothing.
	/// </summary>
	public void InsGift(float depth) {
		if(curGiftObj == null) {
			curGiftObj = Instantiate(giftObj) as Transform;
			curGiftObj.parent = uiParent;
			curGiftObj.localPosition = new Vector3(0, 0 , depth);
			curGiftObj.localScale = Vector3.one;
		}
	}
	
	public void InsUnlockLevels() {
		GameObject obj = Instantiate(unlockLevelsObj) as GameObject;
		obj.transform.parent = uiParent;
		obj.transform.localPosition = new Vector3(0, 0, -10);
		obj.transform.localScale = Vector3.one;
	}
	void Update () {
		if(giftTime == 0) {
			
		}
		// This counts down one unit of giftTime every second of play.
		if(giftTime > 0) {
			giftT += Time.deltaTime;
			if(giftT > 1) {
				// Subtracting rather than zeroing keeps the remainder: 1.02 leaves 0.02 toward the
				// next second.
				giftT -= 1;
				giftTime -- ;
			}
		}
	}
	/// <summary>
	/// Resets per-level counters and finds the level's camera and its Control-, PlaneTag- and
	/// TankTag-tagged objects, so it must run after the level scene loads; a missing tag makes
	/// .transform throw.
	/// </summary>
	public void Init() {
		ScreenNpcNum = 0;
		bossOver = false;
		npcBoss = new Transform[0];
		for(int i = 0; i < enemyNum.Length; i ++) {
			enemyNum[i] = 0;
		}
		UIManagerScript.gameCamera = Camera.mainCamera;
		UIManagerScript.gameCameraTrans = UIManagerScript.gameCamera.transform;
		UIManagerScript.control = GameObject.FindGameObjectWithTag ("Control").transform;
		UIManagerScript.controlScript = UIManagerScript.control.GetComponent<Control>();
		UIManagerScript.npcPlanes = GameObject.FindGameObjectWithTag("PlaneTag").transform;
		UIManagerScript.npcTanks = GameObject.FindGameObjectWithTag("TankTag").transform;
		PCManager.PCManagerScript.pcState = PCManager.PCSTATE.birth;
	}
	
	//music
	public AudioClip[] music;
	/// <summary>
	/// An index of -1 keeps the current clip. With music off, the clip is still assigned but
	/// stopped, so PlayMusic(-1) plays it once music is turned on.
	/// </summary>
	public void PlayMusic(int index) {
		if(playMusic) {
			if(index != -1) {
				audio.clip = music[index];
			}
			if(!audio.isPlaying) {
				audio.Play();
				audio.loop = true;
			}
		} else {
			if(index != -1) {
				audio.clip = music[index];
			}
			audio.Stop();
		}
	}
	public static void PlaySound(AudioClip clip, float volume) {
		if(playMusic) {
			NGUITools.PlaySound(clip, volume);
		}
	}
	
	//method
	
	public static void AddScore(int Score) {
		score += Score;
		// A score of 200000 or more grants achievement 6, once.
		if(score >= 200000) {
			ChangeAchievement(6);	
		}
	}
	
	public static void AddGold(int Gold) {
		golds += Gold;
	}
	
	/// <summary>
	/// id must be 0 to 5; 100000 total hits grant achievement 5.
	/// </summary>
	public static void AddEnemy(int id) {
		hitEnemyNum ++;
		if(hitEnemyNum >= 100000) {
			ChangeAchievement(5);						
		}
		enemyNum[id] ++;
	}
	
	public static bool LessGold(int Gold) {
		if(Gold == 5000) {
			return true;
		}
		if(Gold == 15000) {
			return true;
		}
		if(Gold == 30000) {
			return true;
		}
		// The player may spend down to exactly 0: 2000 coins buy an item that costs 2000.
		if(golds - Gold >= 0) {
			golds -= Gold;
			return true;
		} 
		return false;
	}
	
	/// <summary>
	/// Set by the first GameOver call, so repeats are ignored until the delayed GameWin or GameFail
	/// clears it.
	/// </summary>
	public static bool over = false;
	public Transform winTipPrefab;
	private Transform winTipObj;
	/// <summary>
	/// A win sets bossOver even when the game is already over. Otherwise a fail shows its menu
	/// after 4 seconds and a win after 8, with the win tip created only once.
	/// </summary>
	public void GameOver(UISTATE state) {
		if (state == UISTATE.GameWin) {
			bossOver = true;
		}
		if(over) {
			return;
		}
		if(state == UISTATE.GameFail) {
			Invoke("GameFail", 4);
		} else if(state == UISTATE.GameWin) { 
			Invoke("GameWin", 8);  
			if (winTipObj == null) {
			    winTipObj = Instantiate(winTipPrefab) as Transform;
				winTipObj.parent = texEffectsParent;
				winTipObj.localPosition = new Vector3(0, 0, 0);
			}
		}
		over = true;
	}
	
	/// <summary>
	/// Schedules the win menu after 3 seconds without checking over.
	/// </summary>
	public void BossDead () {
		Invoke("GameWin", 3); //delay
	}
	/// <summary>
	/// Saves before showing the win menu, then clears over for the next game.
	/// </summary>
	private void GameWin () {
		SaveData();
		UpdateMenu(UISTATE.GameWin);
		over = false;
	}
	private void GameFail () {
		UpdateMenu(UISTATE.GameFail);
		over = false;
	}
	
	/// <summary>
	/// Records the previous state, then instantiates the new state's menu under uiParent at its
	/// depth.
	/// </summary>
	public void UpdateMenu(UISTATE state) {
		preUIState = uiState;
		uiState = state;
		currentMenu[(int)uiState].menu = Instantiate(currentMenu[(int)uiState].obj) as Transform;
		currentMenu[(int)uiState].menu.parent = uiParent;
		currentMenu[(int)uiState].menu.localPosition = new Vector3(0, 0, currentMenu[(int)uiState].depth);
		currentMenu[(int)uiState].menu.localScale = Vector3.one;
	}
	/// <summary>
	/// Whenever Unity sends this message during play, the pause menu opens.
	/// </summary>
	void OnApplicationPause() {
		if(uiState == UISTATE.GameRun) {
			UpdateMenu(UISTATE.GamePause);
		}
	}
	public static string SDKAffirm;
	/// <summary>
	/// The dialog's answer comes back to GameQuit on this object.
	/// </summary>
	public void QuitGame() {
		AdunionIns.Instance.ShowFullScreenAdCs("gameexit");
		Message.TipDialog("Quit", "Want to quit?", gameObject, "GameQuit");
	}
	
	/// <summary>
	/// Saves progress and quits only on a "Positive" answer.
	/// </summary>
	private void GameQuit(string result) {
		if(result == "Positive") {
			AdunionIns.Instance.DestroyAdsCs();
			SaveData();
			Application.Quit();
		}
	}
	#region data
	/// <summary>
	/// Keys are a name plus an index, such as "levelUnlock3" or "fireAtt1". Missing upgrade
	/// attributes fall back to the plane's current values, and PCManager.PCManagerScript must
	/// already exist.
	/// </summary>
	private void GetData() {
		for(int i = 0; i < planeUnlock.Length; i ++) {
			if(i == 0) {
				planeUnlock[i] = 1;
			} else {
				planeUnlock[i] = PlayerPrefs.GetInt("planeUnlock" + i, 0);
			}
		}
		for(int i = 0; i < levelUnlock.Length; i ++) {
			if(i == 0) {
				levelUnlock[i] = 1;
			} else {
				levelUnlock[i] = PlayerPrefs.GetInt("levelUnlock" + i, 0);
			}
		}
		for(int i = 0; i < PCManager.PCManagerScript.pc.Length; i ++) {
			PCManager.PCManagerScript.pc[i].fireLevel = PlayerPrefs.GetInt("fireLevel" + i, 0);
			PCManager.PCManagerScript.pc[i].fireType = PlayerPrefs.GetInt("fireType" + i, 0);
			PCManager.PCManagerScript.pc[i].fireAtt = PlayerPrefs.GetInt("fireAtt" + i, PCManager.PCManagerScript.pc[i].fireAtt);
			PCManager.PCManagerScript.pc[i].dodgeAtt = PlayerPrefs.GetInt("dodgeAtt" + i, PCManager.PCManagerScript.pc[i].dodgeAtt);
			PCManager.PCManagerScript.pc[i].armorAtt = PlayerPrefs.GetInt("armorAtt" + i, PCManager.PCManagerScript.pc[i].armorAtt);
			PCManager.PCManagerScript.pc[i].buyFire = PlayerPrefs.GetInt("buyFire" + i, 0);
			PCManager.PCManagerScript.pc[i].buyPreFire = PlayerPrefs.GetInt("buyPreFire" + i, 0);
		}
		gameFacilityValue = PlayerPrefs.GetInt("gameFacilityValue", 1);
		FacilityValue = PlayerPrefs.GetInt("FacilityValue", 1);
		golds = PlayerPrefs.GetInt("golds", golds);
		score = PlayerPrefs.GetInt("score", 0);
		hitEnemyNum = PlayerPrefs.GetInt("hitEnemyNum", 0);
		for(int i = 0; i < GameAchievement.Length; i ++) {
			GameAchievement[i] = PlayerPrefs.GetInt("GameAchievement" + i, 0);
		}
		openAllLevels = PlayerPrefs.GetInt("openAllLevels", openAllLevels);
		activateTip = PlayerPrefs.GetInt("activateTip", activateTip);
		
		for(int i =0; i < skillNum.Length; i ++) {
			skillNum[i] = PlayerPrefs.GetInt("skillNum" + i, skillNum[i]);
		}
	}
	/// <summary>
	/// Writes the same keys GetData reads; renaming a key on either side loses that saved value.
	/// </summary>
	public void SaveData() {
		for(int i = 0; i < levelUnlock.Length; i ++) {
			PlayerPrefs.SetInt("levelUnlock" + i, levelUnlock[i]);
		}
		for(int i = 0; i < planeUnlock.Length; i ++) {
			PlayerPrefs.SetInt("planeUnlock" + i, planeUnlock[i]);
		}
		for(int i = 0; i < PCManager.PCManagerScript.pc.Length; i ++) {
			PlayerPrefs.SetInt("fireLevel" + i, PCManager.PCManagerScript.pc[i].fireLevel);
			PlayerPrefs.SetInt("fireType" + i, PCManager.PCManagerScript.pc[i].fireType);
			PlayerPrefs.SetInt("fireAtt" + i, PCManager.PCManagerScript.pc[i].fireAtt);
			PlayerPrefs.SetInt("dodgeAtt" + i, PCManager.PCManagerScript.pc[i].dodgeAtt);
			PlayerPrefs.SetInt("armorAtt" + i, PCManager.PCManagerScript.pc[i].armorAtt);
			PlayerPrefs.SetInt("buyFire" + i, PCManager.PCManagerScript.pc[i].buyFire);
			PlayerPrefs.SetInt("buyPreFire" + i, PCManager.PCManagerScript.pc[i].buyPreFire);
		}
		PlayerPrefs.SetInt("gameFacilityValue", gameFacilityValue);
		PlayerPrefs.SetInt("FacilityValue", FacilityValue);
		PlayerPrefs.SetInt("golds", golds);
		PlayerPrefs.SetInt("score", score);
		PlayerPrefs.SetInt("hitEnemyNum", hitEnemyNum);
		for(int i = 0; i < GameAchievement.Length; i ++) {
			PlayerPrefs.SetInt("GameAchievement" + i, GameAchievement[i]);
		}
		PlayerPrefs.SetInt("openAllLevels", openAllLevels);
		PlayerPrefs.SetInt("activateTip", activateTip);
		for(int i = 0; i < skillNum.Length; i ++) {
			PlayerPrefs.SetInt("skillNum" + i, skillNum[i]);
		}
	}
	#endregion
}
