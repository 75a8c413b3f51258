/*
 * Pause menu. Start stops time, plays the tweens in and locks input. Every button records
 * curButton and toggles all tweens, and AnimaFinish then carries out the action. Continue resumes
 * play, Setting opens the settings, Restart reloads the current level's scene, and Return loads
 * the Null scene and restores the menu camera. Restart and Return destroy the GameRun UI clone and
 * this menu before switching state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pause : MonoBehaviour {
	
	public TweenTransform[] anima;
	public UISprite musicSprite;
	
	private string curButton;
	
	AsyncOperation async;
	
	void Start(){
		AndroidJavaClass sdk = new AndroidJavaClass("com.gamemenu.engine.SDK");
	    sdk.CallStatic("onGamePause");
		Time.timeScale = 0;
		for(int i = 0;i < anima.Length;i++){
			anima[i].enabled = true;
		}
		
		UIManager.isClickButton = true;
		
		curButton = "init";
	}
	
	void ChangeMusic(){
		if(UIManager.playMusic){
			musicSprite.spriteName = "MusicOn";
		}else{
			musicSprite.spriteName = "MusicOff";
		}
		UIManager.UIManagerScript.PlayMusic(-1);
	}
	
	void AnimaFinish(){
		switch(curButton){
			case "Continue":
				// Continue sets uiState directly instead of calling UpdateMenu and keeps the
				// existing GameRun UI.
				UIManager.UIManagerScript.uiState = UIManager.UISTATE.GameRun;
				GameObject.Destroy(gameObject);
				Time.timeScale = 1;
				UIManager.isClickButton = false;
				break;
			case "Restart":
				StartCoroutine(Restart());
				break;
			case "Return":
				StartCoroutine(Return());
				break;
			case "init":
				UIManager.isClickButton = false;
				break;
			case "Setting":
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.GameSetting);
				GameObject.Destroy(gameObject);
				break;
		}
		curButton = string.Empty;
	}
	
	void ButtonMessage(string name) {
		if(UIManager.isClickButton){
			return;
		}
		
		curButton = name;
		
		// The Setting branch does the same as the general path below, so every button locks input
		// and toggles every tween.
		if(curButton == "Setting"){
			UIManager.isClickButton = true;
			
			for(int i = 0;i < anima.Length;i++){
			  anima[i].Toggle();
		    }
			return;
		}
		
		UIManager.isClickButton = true;
			
		for(int i = 0;i < anima.Length;i++){
		  anima[i].Toggle();
	    }
	}
	 
	IEnumerator Restart(){
		// Uses the same scene naming as Loading: level ID 0 loads GameScene01.
		async = Application.LoadLevelAsync("GameScene0"+(UIManager.curLevelID+1));
		yield return async;
		// The UI object is looked up by the name Unity gives an instantiated copy of the GameRun
		// prefab.
		GameObject.Destroy(UIManager.UIManagerScript.uiParent.Find("GameRun(Clone)").gameObject);
		
		GameObject.Destroy(gameObject);
		
		UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.GameRun); 
		// Time resumes only after the scene load finishes, because it has been 0 since Start.
		Time.timeScale = 1;
		
		UIManager.isClickButton = false;
	}
	
	IEnumerator Return(){
		async = Application.LoadLevelAsync("Null");
		yield return async;
		GameObject.Destroy(UIManager.UIManagerScript.uiParent.Find("GameRun(Clone)").gameObject);
		
		GameObject.Destroy(gameObject);
		
		UIManager.uiAnimaObj.SetActiveRecursively(true);
		Transform tra = GameObject.FindGameObjectWithTag("uiAnimaCameraTag").transform;
		// The same camera position and rotation that Loading uses when it returns to the main
		// menu.
		tra.position = new Vector3(-342.4666f, -303.0403f, -1037.841f);
		tra.rotation = Quaternion.Euler(334.1082f, 9.640488f, 4.180994f);
		
		UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.MainMenu);
		
		Time.timeScale = 1;
		
		UIManager.isClickButton = false;
	}
}
