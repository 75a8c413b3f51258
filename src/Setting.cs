/*
 * Runs the music on/off popup: Start locks buttons and plays the tween in, and any button press
 * locks again and plays the tween out. AnimaFinish tells the two cases apart by curButton. After
 * the opening pass it only unlocks; after a press it hands control back to the previous menu and
 * destroys itself.
 */
using UnityEngine;

public class Setting : MonoBehaviour {
	private string curButton = "init";
	
	public TweenTransform anima;
	public Transform[] music;
	
	void Start () {
		UIManager.isClickButton = true;
		anima.Toggle();
		Change();
	}
	
	private void AnimaFinish(){
		if(curButton != "init"){
			if(UIManager.UIManagerScript.currentMenu[(int)UIManager.UIManagerScript.preUIState].menu){
				UIManager.UIManagerScript.currentMenu[(int)UIManager.UIManagerScript.preUIState].menu.SendMessage("ChangeAnima");
			}else{
				UIManager.UIManagerScript.UpdateMenu(UIManager.UIManagerScript.preUIState);
			}
			Destroy(gameObject);
		}
		curButton = string.Empty;
		UIManager.isClickButton = false;	
	}
	
	private void Change(){
		if(UIManager.playMusic==true){
			// The selected option is drawn at 1.5x scale and the other at normal size.
			music[0].localScale = new Vector3(1.5f,1.5f,1.5f);
			music[1].localScale = new Vector3(1,1,1);
		}else{
			music[0].localScale = new Vector3(1,1,1);
			music[1].localScale = new Vector3(1.5f,1.5f,1.5f);
		}
	}
	
	private void ButtonMessage(string name){
		if(UIManager.isClickButton)
			return;
		curButton = name;
		if(name == "On"){
			UIManager.playMusic = true;
			UIManager.UIManagerScript.PlayMusic(-1);
			Change();
		}else if(name == "Off"){
			UIManager.playMusic = false;
			Change();
			UIManager.UIManagerScript.PlayMusic(-1);
		}
		UIManager.isClickButton = true;
		anima.Toggle();
	}
}
