/*
 * Shows the level-clear panel with gameplay frozen by Time.timeScale 0. Start unlocks the next
 * level and saves. Update refreshes score and coins and counts each enemy tally up toward
 * UIManager.enemyNum using real time. ButtonMessage stores "Return" or "Next" and plays the
 * closing tweens. AnimaFinish then either unlocks input after the opening, or loads the "Null"
 * scene and opens the main menu or plane selection. OnDestroy restores the time scale and unlocks
 * input.
 */
using UnityEngine;
using System.Collections;

public class GameWin : IgnoreTimeScale {

	public UITweener[] tween;
	public UILabel scoreLabel,goldLabel;
	public UISprite[] enemySprite;
	public UISprite[] xSprite;
	public UILabel[] enemeLabel;
	//curButton保存当前按的按钮
	string curButton;
	/// <summary>
	/// Sized from UIManager.enemyNum when the component is created; each entry counts up from 0 to
	/// its matching target.
	/// </summary>
	int[] curEnemyNum=new int[UIManager.enemyNum.Length];
	float t;
	void Start(){
		
		AndroidJavaClass jc=new AndroidJavaClass("com.gamemenu.engine.SDK");
		jc.CallStatic("onGameNextLevel");
		
		if(UIManager.curLevelID>=7){
			UIManager.FacilityValue++;
		}
		
		//显示积分
		scoreLabel.text=UIManager.score.ToString();
		goldLabel.text="c"+UIManager.golds;
		
		curButton="init";
		
		Time.timeScale=0;
		UIManager.isClickButton=true;
		for(int i=0;i<tween.Length;i++){
			tween[i].Toggle();
		}
		// The ID increases before the unlock, so winning level 3 sets curLevelID to 4 and unlocks
		// levelUnlock[4].
		UIManager.curLevelID++;
		UIManager.levelUnlock[UIManager.curLevelID]=1;
		
		UIManager.UIManagerScript.SaveData();
	}

	void Update () {
		//显示积分
		scoreLabel.text=UIManager.score.ToString();
		goldLabel.text="c"+UIManager.golds;
		ChangeEnemy();
	}
	void ChangeEnemy(){
		if(!UIManager.isClickButton){
			// Real delta is multiplied by 8. At 60 fps each frame adds about 0.13, which is above
			// 0.05, so each unfinished counter rises by one per frame.
			t+=UpdateRealTimeDelta()*8;
			if(t>0.05f){
				t=0;
				for(int i=0;i<UIManager.enemyNum.Length;i++){
					if(curEnemyNum[i]<UIManager.enemyNum[i]){
						curEnemyNum[i]+=1;
					}
				}
			}
			for(int i=0;i<enemeLabel.Length;i++){
				enemeLabel[i].text=curEnemyNum[i]+"";
			}

			// The count-up sound is stopped only once every counter has reached its target.
			for(int i=0;i<UIManager.enemyNum.Length;i++){
				if(curEnemyNum[i]<UIManager.enemyNum[i]){
					return;
				}
			}
			audio.Stop();
		}
	}
	
	void AnimaFinish(){
		switch(curButton){
			case "init":
				//播方音效
				if(UIManager.playMusic){
					audio.Play();
				}
				//开启这里的交互性
				UIManager.isClickButton=false;
				break;
			case "Return":
				StartCoroutine(Return());
				break;
			case "Next":
				StartCoroutine(Load());
				break;
		}
		curButton=string.Empty;
	}
	
	void OnDestroy(){
		//设置时间速度为原始速度
		Time.timeScale=1;
		UIManager.isClickButton=false;
	}
	
	

	//过关跳出看到的异常帧是把执行的东西没有废除掉
	AsyncOperation async;
	IEnumerator Load(){
		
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
	/// <summary>
	/// Unlike the failure panel, input locks for any button name.
	/// </summary>
	void ButtonMessage(string name){
		if(UIManager.isClickButton){return;}
		curButton=name;
		UIManager.isClickButton=true;
		switch(name){
			case "Return":
				//关闭音效
				audio.Stop();
				for(int i=0;i<tween.Length;i++){
					tween[i].Toggle();
				}
				break;
			case "Next":
				//关闭音效
				audio.Stop();
				for(int i=0;i<tween.Length;i++){
					tween[i].Toggle();
				}
				break;
		}
	}
}
