/*
 * Handles the buttons of a gift offer popup, and either button destroys it. "close" sends
 * "Negative" to SkillMessage1 on the GameRunTag object, while "buy" opens a dialog that reports to
 * that same method.
 */
using UnityEngine;

public class GiftTip : MonoBehaviour {
	
	void ButtonMessage(string name) {
		if(UIManager.isClickButton){
			return;
		}
		
		GameObject gameRun = GameObject.FindGameObjectWithTag("GameRunTag");
		
		switch (name){
			case "close":
				gameRun.SendMessage("SkillMessage1", "Negative");
				GameObject.Destroy(gameObject);
				break;
			case "buy":
				Message.TipDialog("Props Gift","5 special skills+5 Medikits+5 power switch+5 wingmen, cost 2000 coins", gameRun, "SkillMessage1");
				GameObject.Destroy(gameObject);
				break;
		}
	}
}
