/*
 * Runs the shop screen, whose four item buttons only show a tip while UIManager.activateTip is
 * nonzero. All tweens play in at Start. Return locks buttons and toggles the tweens back;
 * AnimaFinish then sets uiState to SelectPlane and destroys the screen, while any other finish
 * just clears curButton and unlocks.
 */
using UnityEngine;

public class Shop : MonoBehaviour {
	public UITweener[] tween;
	
	private string curButton;
	
	void Start () {
		curButton = string.Empty;
		for(int x=0;x<tween.Length;x++){
			tween[x].Toggle();
		}
	}
	
	private void AnimaFinish(){
		if(curButton == "Return"){
			UIManager.UIManagerScript.uiState = UIManager.UISTATE.SelectPlane;
			Destroy(gameObject);
		}
		curButton = string.Empty;
		UIManager.isClickButton = false;	
	}	
	
	private void ButtonMessage(string name){
		if(UIManager.isClickButton)
			return;
		curButton = name;
		switch(curButton){
		case "1":
			if(UIManager.activateTip!=0){
				Message.TipMessage("游戏未激活,功能未开启");
			}
			break;
		case "2":
			if(UIManager.activateTip!=0){
				Message.TipMessage("游戏未激活,功能未开启");
			}
			break;
		case "3":
			if(UIManager.activateTip!=0){
				Message.TipMessage("游戏未激活,功能未开启");
			}
			break;
		case "4":
			if(UIManager.activateTip!=0){
				Message.TipMessage("游戏未激活,功能未开启");
			}
			break;
		case "Return":
			UIManager.isClickButton = true;
			for(int x=0;x<tween.Length;x++){
				tween[x].Toggle();
			}
			break;
		}
	}
}
