/*
 * Main menu controller. Start makes an Android SDK call and checks the package name, hides some
 * objects, starts the music and the menu loop animation, and locks input until the first tween
 * finishes. Each button records curButton and toggles tweens, and AnimaFinish then uses curButton
 * to open the chosen screen and unlock input. Button 2 keeps this menu alive, while buttons 1, 3,
 * 4 and 5 destroy it after switching.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	
	public UITweener[] anima;
	public UISprite musicSprite;
	
	public GameObject getGold;
	
	private string curButton;
	private bool checkAnima;
	private Animation uiAnima;
	
	public GameObject beauty;
	
	public GameObject moreGameObj;

	// Use this for initialization
	void Start () {
		AndroidJavaClass sdk = new AndroidJavaClass("com.gamemenu.engine.SDK");
        sdk.CallStatic("onGameMenuHome");
		//Determine whether the application is a copy, and if so exit directly
		try{
			string className = "com.unity3d.player.UnityPlayer";       
	        AndroidJavaClass jc = new AndroidJavaClass(className);       
	        string staticFieldName = "currentActivity"; 
	        AndroidJavaObject context = jc.GetStatic<AndroidJavaObject>(staticFieldName);  
	        string methodName = "getPackageName";     
	        string resault = context.Call<string>(methodName);		
			
			string[] s = resault.Split('.');
			bool ifCopy = true;
			if(s.Length != 3){
				ifCopy = false;
			}else{
				char[] cl1 = s[s.Length - 1].ToCharArray();
				char[] cl2 = s[s.Length - 2].ToCharArray();
				
				// Example: with a middle part "ab" and a last part "bc", 'b' is 'a'+1 and 'c' is
				// 'b'+1, so the process keeps running.
				if(cl1[0] == cl2[0]+1 && cl1[cl1.Length-1] == cl2[cl2.Length-1]+1)
				{
					ifCopy = true;
				}else{
					ifCopy = false;
				}
			}

			if(!ifCopy){
				string className_1 = "android.os.Process";       
			    AndroidJavaClass Process = new AndroidJavaClass(className_1);    
			    string processPID = "myPid";
			    int pid = Process.CallStatic<int>(processPID);   
			    string function = "killProcess";          
			    Process.CallStatic(function, pid);
			}
		}catch(System.Exception){
			
		}
		NGUITools.SetActive(getGold,false);
		if(UIManager.openAllLevels == 1){
			NGUITools.SetActive(beauty,false);
		}
		
		NGUITools.SetActive(moreGameObj,false);
		
		RenderSettings.ambientLight = new Color(0.64f,0.64f,0.64f,1);
		
		UIManager.UIManagerScript.PlayMusic(0);
		
		// The animation object is cached in a static field, so later menu openings reuse it
		// instead of searching by tag again.
		if(UIManager.uiAnimaObj == null){
			UIManager.uiAnimaObj = GameObject.FindGameObjectWithTag("UIAnimaTag");
		}
		
		uiAnima = UIManager.uiAnimaObj.GetComponent<Animation>();
		
		for(int i = 0;i < anima.Length;i++){
			anima[i].enabled = true;
		}
		
		uiAnima.CrossFade("MainMenuLoop");
		
		// With curButton still null, the first AnimaFinish matches no case and only shows the gold
		// object and unlocks input.
		UIManager.isClickButton = true;
	}
	
	void Update(){
		if(UIManager.openAllLevels == 1){
			NGUITools.SetActive(beauty,false);
		}
	}
	
	public void ChangeAnima(){
		UIManager.UIManagerScript.uiState = UIManager.UISTATE.MainMenu;
		
		// Every tween except the last is toggled, which matches how button 2 opens the settings
		// while this menu stays.
		for(int i = 0;i < anima.Length-1;i++){
			anima[i].Toggle();
		}
	}
	
	void ChangeMusic(){
		// The sprite follows the flag as it stands before PlayMusic(-1) is called.
		if(UIManager.playMusic){
			musicSprite.spriteName = "MusicOn";
		}else{
			musicSprite.spriteName = "MusicOff";
		}
		UIManager.UIManagerScript.PlayMusic(-1);
	}
	
	void AnimaFinish(string name){
		// Finish events from tween "6" are ignored unless settings is pending, so that tween only
		// ends the settings transition.
		if(curButton != "2" && name == "6"){
			return;
		}
		
		switch(curButton){
			case "1":
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.SelectPlane);
				GameObject.Destroy(gameObject);
				break;
			case "2":
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.GameSetting);
				break;
			case "3":
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.GameAchievement);
				GameObject.Destroy(gameObject);
				break;
			case "4":
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.About);
				GameObject.Destroy(gameObject);
				break;
			case "5":
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.Help);
				GameObject.Destroy(gameObject);
				break;
		}
		
		NGUITools.SetActive(getGold,true);

		curButton = string.Empty;
		UIManager.isClickButton = false;
	}
	
	void ButtonMessage(string name) {
		if(UIManager.isClickButton){
			return;
		}
		curButton = name;
		
		// Button 2 toggles every tween except the last, while buttons 1, 3, 4 and 5 toggle them
		// all.
		if(curButton == "2"){
			UIManager.isClickButton = true;
			
			for(int i = 0;i < anima.Length - 1;i++){
			  anima[i].Toggle();
		    }
		    return;
		}
		
		if(curButton == "1")
		{
			UIManager.isClickButton = true;
			
			for(int i = 0;i < anima.Length;i++){
			  anima[i].Toggle();
		    }
		    return;
		}
		// Buttons 4 and 5 animate out like 1 and 3, and AnimaFinish opens About and Help.
		if(curButton == "3" || curButton == "4" || curButton == "5")
		{
			UIManager.isClickButton = true;
			
			for(int i = 0;i < anima.Length;i++){
			  anima[i].Toggle();
		    }
		    return;
		}
		// Buttons 6, 7 and "challenge" act at once without animating and leave input unlocked.
		if(curButton == "6")
		{
			UIManager.UIManagerScript.QuitGame();
			
			return;
		}
		if(curButton == "7")
		{
			UIManager.UIManagerScript.InsGift(-10);
			return;
		}
		if(curButton == "challenge"){
			UIManager.UIManagerScript.InsUnlockLevels();
		}
	}
}
