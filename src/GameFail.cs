/*
 * Shows the game-over panel with gameplay frozen by Time.timeScale 0. Timing uses
 * IgnoreTimeScale's real delta, so the countdown and the revive sprite flash still run.
 * ButtonMessage records the pressed button in curButton and plays the tweens, and AnimaFinish then
 * acts on it: restart, return to menu, or revive. A revive first goes through a coin dialog whose
 * reply reaches ResurgenceMessage1. OnDestroy restores the time scale and unlocks input, whichever
 * way the panel closes.
 */
using UnityEngine;
using System.Collections;

public class GameFail : IgnoreTimeScale {

	public GameObject getGold;
	public UITweener[] tween;
	public UILabel timerLabel,goldLabel;
	public UISprite ResurgenceSprite;
	
	//curButton保存当前按的按钮
	string curButton;
	float t;
	int timer=10;
	/// <summary>
	/// Set while the revive dialog is open, so the countdown stops until the player answers.
	/// </summary>
	bool pause;
	//用来保存真实的时间
	float thisDeltaTime;

	void Start(){
		//避免报错卡死.所以在start中执行
		NGUITools.SetActive(getGold,false);
		
		AndroidJavaClass jc=new AndroidJavaClass("com.gamemenu.engine.SDK");
		jc.CallStatic("onGameOver");
		
		curButton="init";
		
		// Input stays locked until the "init" AnimaFinish, so the countdown does not start before
		// the panel has finished appearing.
		Time.timeScale=0;
		UIManager.isClickButton=true;
		for(int i=0;i<tween.Length;i++){
			tween[i].Toggle();
		}

	}
	void AnimaFinish(){
		switch(curButton){
			case "init":
				//开启这里的交互性
				UIManager.isClickButton=false;
				//播方音效
				if(UIManager.playMusic){
					audio.Play();
				}
				break;
			case "Restart":
				StartCoroutine(Restart());
				break;
			case "Return":
				StartCoroutine(Return());
				break;
			case "Resurgence":
				//如果过关的时候再复活，要把boss标示去掉
				if(UIManager.bossOver){
					UIManager.UIManagerScript.BossDead();
				}
				//重置所有
				PCManager.PCManagerScript.Skill();
				PCManager.PCManagerScript.DestroyBullet();
				UIManager.ChangeAchievement(3);
				Destroy(this.gameObject);
				UIManager.UIManagerScript.uiState=UIManager.UISTATE.GameRun;
				PCManager.PCManagerScript.pcState=PCManager.PCSTATE.birth;
				PCManager.life=1;
				UIManager.UIManagerScript.SaveData();
				break;
		}
		// getGold is hidden in Start and shown after every AnimaFinish, including the opening one.
		NGUITools.SetActive(getGold,true);
		curButton=string.Empty;
	}
	/// <summary>
	/// A "Positive" reply replays the tweens without changing curButton or locking input; any other
	/// reply resumes the countdown and the sound.
	/// </summary>
	void ResurgenceMessage(string result){
		if(result=="Positive"){
			for(int i=0;i<tween.Length;i++){
				tween[i].Toggle();
			}
		}else{
			pause=false;
			if(UIManager.playMusic){
				audio.Play();
			}
		}
	}
	/// <summary>
	/// Trace: the "Resurgence" button has already set curButton. If UIManager.LessGold(2000)
	/// returns true, input locks and the tweens play, and the "Resurgence" case in AnimaFinish
	/// revives the player with life 1. If it returns false, a tip appears and the countdown
	/// resumes, because pause was already cleared.
	/// </summary>
	void ResurgenceMessage1(string result){
		//选择一次性资源点击按钮后会Destroy这个物体,Destroy会执行一些操作，导致报错
		pause=false;
		if(UIManager.playMusic){
			audio.Play();
		}
		if(result=="Positive"){
			if(UIManager.LessGold(2000)){
				UIManager.isClickButton=true;
				for(int i=0;i<tween.Length;i++){
					tween[i].Toggle();
				}
			}else{
				Message.TipMessage("Low Coins");
			}
		}
	}
	void OnDestroy(){
		//设置时间速度为原始速度
		Time.timeScale=1;
		UIManager.isClickButton=false;
	}
	void Update () {
		// Computed once per frame and shared with AddSpriteFlash and the countdown.
		thisDeltaTime=UpdateRealTimeDelta();
		AddSpriteFlash();
		//没有点击按钮,且未暂停
		if(!UIManager.isClickButton){
			if(!pause){
				t+=thisDeltaTime;
				// One tick every 2 real seconds from 10, so the restart comes after 20 seconds.
				if(t>2){
					t=0;
					timer--;
					timerLabel.text=timer+"";
					if(timer<=0){
						//时间到播放结束动画
						//关闭音效
						audio.Stop();
						curButton="Restart";
						for(int i=0;i<tween.Length;i++){
							tween[i].Toggle();
						}
						UIManager.isClickButton=true;
					}
				}
			}
		}
	}
	float addTime;
	bool changeSprite;
	//复活闪烁
	void AddSpriteFlash(){
		
		// Switches between the two sprites every 0.3 real seconds. Each sprite is pixel-perfect at
		// its own size, 230x85 or 201x57.
		addTime+=thisDeltaTime;
		if(addTime>0.3f){
			addTime=0;
			changeSprite=!changeSprite;
		}
		if(changeSprite){
			ResurgenceSprite.ChangeSprite("resurgence1",new Vector3(230,85,1));
		}else{
			ResurgenceSprite.ChangeSprite("resurgence",new Vector3(201,57,1));
		}
		ResurgenceSprite.MakePixelPerfect();
	}
	void ButtonMessage(string name){
		if(UIManager.isClickButton){return;}
		curButton=name;
		
		switch(name){
			case "Return":
				//关闭音效
				audio.Stop();
				
				//本物体内交互本身
				UIManager.isClickButton=true;
				for(int i=0;i<tween.Length;i++){
					tween[i].Toggle();
				}
				break;
			case "Resurgence":
				// Input is not locked here, so the dialog's reply alone decides whether the panel
				// closes.
				Message.TipDialog("Revive","full HP and revive in place!cost 2000 coins",gameObject,"ResurgenceMessage1");
				//关闭音效
				audio.Stop();
				pause=true;
				break;
		}
	}
	AsyncOperation async;
	/// <summary>
	/// Restart and Return differ only in the menu they open, SelectPlane or MainMenu. Both wait for
	/// the "Null" scene to load, remove the GameRun UI and this panel, re-enable the menu animation
	/// object and put its camera back at a fixed pose.
	/// </summary>
	IEnumerator Restart(){
		
		async=Application.LoadLevelAsync("Null");
		yield return async;
		
		Destroy(UIManager.UIManagerScript.uiParent.FindChild("GameRun(Clone)").gameObject);
		Destroy(this.gameObject);
		
		UIManager.uiAnimaObj.SetActiveRecursively(true);
		//相机回到自身位置
		Transform tra=GameObject.FindGameObjectWithTag("uiAnimaCameraTag").transform;
		tra.position=new Vector3(-342.4666f,-303.0403f,-1037.841f);
		tra.rotation=Quaternion.Euler(334.1082f,9.640488f,4.180994f);
		
		UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.SelectPlane);
	}
	IEnumerator Return(){
		
		async=Application.LoadLevelAsync("Null");
		yield return async;
		
		Destroy(UIManager.UIManagerScript.uiParent.FindChild("GameRun(Clone)").gameObject);
		Destroy(this.gameObject);
		
		UIManager.uiAnimaObj.SetActiveRecursively(true);
		//相机回到自身位置
		Transform tra=GameObject.FindGameObjectWithTag("uiAnimaCameraTag").transform;
		tra.position=new Vector3(-342.4666f,-303.0403f,-1037.841f);
		tra.rotation=Quaternion.Euler(334.1082f,9.640488f,4.180994f);
		
		UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.MainMenu);
	}
}
