/*
 * Help screen that plays its tweens in on Start and plays them out on Return. Input stays locked
 * through UIManager.isClickButton until AnimaFinish runs for each transition.
 */
using UnityEngine;

public class Help : MonoBehaviour {
	
	public UITweener[] tween;
	
	private string curButton = "init";

	// Use this for initialization
	void Start () {
		UIManager.isClickButton = true;
		for(int i = 0;i < tween.Length;i++){
			tween[i].Toggle();
		}
	}
	
	/// <summary>
	/// "init" unlocks input after the opening tween, and "Return" shows the main menu after the
	/// closing tween. Clearing curButton turns any later finish events into no-ops.
	/// </summary>
	void AnimaFinish(){
		switch(curButton){
			case "init":
				UIManager.isClickButton = false;
				break;
			case "Return":
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.MainMenu);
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
		
		UIManager.isClickButton = true;
		
		switch(name){
			case "Return":
				for(int i = 0;i < tween.Length;i++){
					tween[i].Toggle();
				}
				break;
		}
	}
}
