/*
 * Test panel for weapons during play: it shows the current plane's fire level and type, and
 * buttons 1 to 6 call PCManager's fire, type and wingman methods, all only while uiState is
 * GameRun.
 */
using UnityEngine;

public class TestFire : MonoBehaviour {
	public UILabel[] la;
		
	void Start () {
	
	}
	
	void Update () {
		if(UIManager.UIManagerScript.uiState==UIManager.UISTATE.GameRun){
			// The +1 makes the zero-based values count from 1 on screen.
			la[0].text = "fire "+(PCManager.PCManagerScript.pc[PCManager.PCManagerScript.currentPC].fireLevel+1);
			la[1].text = "type "+(PCManager.PCManagerScript.pc[PCManager.PCManagerScript.currentPC].fireType+1);
		}
	}
	
	
	private void ButtonMessage(string name){
		if(UIManager.UIManagerScript.uiState!=UIManager.UISTATE.GameRun)
			return;
		switch(name){
		case "1":
			PCManager.PCManagerScript.FireUp();
			break;
		case "2":
			PCManager.PCManagerScript.FireDown();
			break;
		case "3":
			PCManager.PCManagerScript.TypeUp();
			break;
		case "4":
			PCManager.PCManagerScript.TypeDown();
			break;
		case "5":
			PCManager.PCManagerScript.Wingman01(0);
			break;
		case "6":
			PCManager.PCManagerScript.Wingman01(1);
			break;
		}
	}
	
}
