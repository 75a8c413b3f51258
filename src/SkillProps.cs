/*
 * Shows how many of each skill prop the player holds and opens a purchase dialog for one of five
 * props.
 */
using UnityEngine;

public class SkillProps : MonoBehaviour {
	
	public UILabel[] skillLabel;
	
 	void Update () {
		ChangeSkillNum();
	}	
	
	/// <summary>
	/// Runs every frame; label x shows UIManager.skillNum[x], so skillLabel must not be longer than
	/// skillNum.
	/// </summary>
	private void ChangeSkillNum(){
		for(int x=0;x<skillLabel.Length;x++){
			skillLabel[x].text = UIManager.skillNum[x].ToString();
		}
	}
	
	/// <summary>
	/// Each case stores the prop index (0 to 4) in UIManager.skillPropType and sets focus to
	/// "skillProps". It then opens a dialog whose reply goes to SkillMessage1 on the UIManager
	/// object. Unlike the other screens, this handler does not check UIManager.isClickButton.
	/// </summary>
	private void ButtonMessage(string name){
		switch(name){
		case "Skill01":
			UIManager.UIFocus="skillProps";
			UIManager.skillPropType = 0;
			Message.TipDialog(
				"Buy Props",
				"super lightning bombard,cost 2000 coins",
				UIManager.UIManagerScript.gameObject,
				"SkillMessage1");
			break;	
		case "Skill02":
			UIManager.UIFocus="skillProps";
			UIManager.skillPropType = 1;
			Message.TipDialog(
				"Buy Props",
				"recover full HP,cost 2000 coins",
				UIManager.UIManagerScript.gameObject,
				"SkillMessage1");
			break;	
		case "Skill03":
			UIManager.UIFocus="skillProps";
			UIManager.skillPropType = 2;
			Message.TipDialog(
				"Buy Props",
				"change powerfull gun and fuel current plane for free,revive,cost 2000 coins",
				UIManager.UIManagerScript.gameObject,
				"SkillMessage1");
			break;
		case "Skill04":
			UIManager.UIFocus="skillProps";
			UIManager.skillPropType = 3;	
			Message.TipDialog(
				"Buy Props",
				"wingman fighting,fuel current plane for free,revive,cost 2000 coins",
				UIManager.UIManagerScript.gameObject,
				"SkillMessage1");
			break;
		case "Skill05":
			UIManager.UIFocus="skillProps";
			UIManager.skillPropType = 4;
			Message.TipDialog(
				"Props Gift",
				"5 special skills+5 Medikits+5 power switch+5 wingmen, cost 2000 coins",
				UIManager.UIManagerScript.gameObject,
				"SkillMessage1");
			break;	
		}
	}
	
	
	
}
