/*
 * Level and difficulty selection screen. Start draws the flags, difficulty buttons and confirm
 * button from UIManager's unlock table and current level, then enables both panel tweens. A level
 * number button changes curLevelID and redraws, and a difficulty button changes gameFacilityValue
 * if that difficulty is unlocked. Return and Confirm lock input and toggle the panels out, and
 * AnimaFinish completes the action by destroying objects and unlocking input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectLevels : MonoBehaviour {
	
	public GameObject getGold;
	
	public UISprite[] facility;
	/// <summary>
	/// Both arrays are indexed by difficulty minus one, giving the sprite base name and the y
	/// position of the option marker.
	/// </summary>
	private string[] facilityName = new string[]{"easy","common","hard"};
	public Transform optionTrans;
	private float[] optionPos = new float[]{50,0,-50};
	
	public TweenTransform[] panelTween;
	private string curButton;
	
	GameObject selectPlane;
	
	public UISprite[] flagSprite;
	public UISprite[] arrowSprite;
	public Material levelMat;
	public Texture[] levelTex;
	public UISprite ConfirmSprite;
	public BoxCollider ConfirmBox;
	
	private int preLevel;
	
	AsyncOperation async;

	// Use this for initialization
	IEnumerator Start () {
		NGUITools.SetActive(getGold,false);
		// ChangeAchievement(1) is called each time this screen opens while levelUnlock entry 9 is
		// 1.
		if(UIManager.levelUnlock[9] == 1){
			UIManager.ChangeAchievement(1);
		}
		
		UIManager.isClickButton = true;
		curButton = "init";
		levelChange();
		FlagChange();
		ChangeFacility();
		ChangeConfirm();
		
		yield return new WaitForSeconds(0.1f);
		panelTween[0].enabled = true;
		panelTween[1].enabled = true;
	}
	
	void ChangeFacility(){
		for(int i = 0;i < 3;i++){
			// gameFacilityValue runs from 1 to 3. Example: value 2 highlights index 1 with the
			// sprite "common2" at 87x57 and places the marker at y 0, while the other two use
			// their plain sprites at 62x32.
			if(i == UIManager.gameFacilityValue - 1){
				
				facility[i].ChangeSprite(facilityName[i]+2,new Vector3(87f,57f,1));
				optionTrans.localPosition = new Vector3(-75,optionPos[i],0);
				facility[i].MakePixelPerfect();
			}else{
	
				facility[i].ChangeSprite(facilityName[i],new Vector3(62f,32f,1));
				facility[i].MakePixelPerfect();
			}
		}
	}
	
	void ChangeConfirm(){
		// A locked level disables the confirm collider, draws its sprite at half alpha and sets
		// the preview material's "_value" to 1, while an unlocked level sets it to 0. The preview
		// texture always follows curLevelID.
		if(UIManager.levelUnlock[UIManager.curLevelID] == 0){
			ConfirmBox.enabled = false;
			ConfirmSprite.alpha = 0.5f;
			levelMat.SetFloat("_value",1);
		}else{
			ConfirmSprite.alpha = 1;
			ConfirmBox.enabled = true;
			levelMat.SetFloat("_value",0);
		}
		
		levelMat.mainTexture = levelTex[UIManager.curLevelID];
	}
	
	void levelChange(){
		for(int i = 0;i < flagSprite.Length;i++){
			// Index 8 uses blue sprites and returns from the method, so flags past index 8 are
			// never updated here. Any levelUnlock value other than 0 or 1 leaves a flag unchanged.
			if(i == 8){
				if(UIManager.levelUnlock[i] == 0){
					flagSprite[i].spriteName = "blue_01";
					if(arrowSprite[i] != null)
						arrowSprite[i].spriteName = "Arrows_01";
				}else if(UIManager.levelUnlock[i] == 1){
					flagSprite[i].spriteName = "blue";
					if(arrowSprite[i] != null)
						arrowSprite[i].spriteName = "Arrows";
				}
				return;
			}
			
			if(UIManager.levelUnlock[i] == 0){
				flagSprite[i].spriteName = "xiaohongqi_01";
				if(arrowSprite[i] != null)
					arrowSprite[i].spriteName = "Arrows_01";
			}else if(UIManager.levelUnlock[i] == 1){
				flagSprite[i].spriteName = "xiaohongqi";
				if(arrowSprite[i] != null)
					arrowSprite[i].spriteName = "Arrows";
			}
		}
	}
	
	void FlagChange(){
		for(int i = 0;i < flagSprite.Length;i++){
			// The selected level's flag is drawn large, at 142x152 for blue flag 8 or 104x124 for
			// the others, and every other flag at 55x64. A "_01" suffix marks a locked level.
			if(i == 8){
				if(UIManager.curLevelID == 8){
					if(UIManager.levelUnlock[i] == 0){
						flagSprite[i].ChangeSprite("blue1_01",new Vector3(142f,152f,1));
					}else{
						flagSprite[i].ChangeSprite("blue1",new Vector3(142f,152f,1));
					}
				}else{
					if(UIManager.levelUnlock[i] == 0){
					    flagSprite[i].ChangeSprite("blue_01",new Vector3(55f,64f,1));
				    }else{
					    flagSprite[i].ChangeSprite("blue",new Vector3(55f,64f,1));
				    }
				}
				return;
			}
			
			if(i == UIManager.curLevelID){
				if(UIManager.levelUnlock[i] == 0){
					flagSprite[i].ChangeSprite("xiaohongqiliang_01",new Vector3(104f,124f,1));
				}else{
					flagSprite[i].ChangeSprite("xiaohongqiliang",new Vector3(104f,124f,1));
				}
			}else{	
			    if(UIManager.levelUnlock[i] == 0){
				    flagSprite[i].ChangeSprite("xiaohongqi_01",new Vector3(55f,64f,1));
			    }else{
				    flagSprite[i].ChangeSprite("xiaohongqi",new Vector3(55f,64f,1));
			    }
			}
		}
	}
	
	void AnimaFinish(){
		switch(curButton){
			case "init":
				// On the opening tween this hides the 3D menu animation and the plane-select
				// object. The reference is kept so Return can show it again and Confirm can
				// destroy it.
				selectPlane = GameObject.FindGameObjectWithTag("SelectPlaneTag");
				UIManager.uiAnimaObj.SetActiveRecursively(false);
				selectPlane.SetActiveRecursively(false);
				UIManager.isClickButton = false;
				curButton = string.Empty;
				break;
			case "Return":
				// Return also destroys the objects tagged Control and Levels. uiState was already
				// set to SelectPlane when the button was pressed.
				GameObject.Destroy(GameObject.FindGameObjectWithTag("Control"));
				GameObject.Destroy(GameObject.FindGameObjectWithTag("Levels"));
				GameObject.Destroy(gameObject);
				UIManager.isClickButton = false;
				break;
			case "Confirm":
				GameObject.Destroy(gameObject);
				UIManager.isClickButton = false;
				break;
		}
		curButton = string.Empty;
		// The gold object is shown again after every finish event, including "init".
		NGUITools.SetActive(getGold,true);
	}
	
	void ButtonMessage(string name) {
		if(UIManager.isClickButton){
			return;
		}
		
		curButton = name;
		switch(curButton){
			case "Return":
				UIManager.UIManagerScript.uiState = UIManager.UISTATE.SelectPlane;
				RenderSettings.ambientLight = new Color(0.64f,0.64f,0.64f,1);
				UIManager.isClickButton = true;
				UIManager.uiAnimaObj.SetActiveRecursively(true);
				selectPlane.SetActiveRecursively(true);
				panelTween[0].Toggle();
			    panelTween[1].Toggle();
				break;
			case "Confirm":
				// With openAllLevels at 0, a level whose ID+1 reaches openLevels shows the unlock
				// offer instead of loading. Example: with openLevels 3, IDs 0 and 1 load, while ID
				// 2 gives 3 >= 3 and shows the offer.
				if(UIManager.openAllLevels == 0 && UIManager.curLevelID+1 >= UIManager.openLevels){
					UIManager.UIManagerScript.InsUnlockLevels();
				}else{
					GameObject.Destroy(selectPlane);
					// The current gift object, if there is one, is removed before the Loading
					// screen opens.
					if(UIManager.UIManagerScript.curGiftObj){
						GameObject.Destroy(UIManager.UIManagerScript.curGiftObj.gameObject);
					}
			        UIManager.isClickButton = true;
		            // The Loading state is requested before the panels play out, and this screen
		            // is destroyed in AnimaFinish once they finish.
		            UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.Loading);
			        panelTween[0].Toggle();
			        panelTween[1].Toggle();
				}
				break;
			case "Easy":
				UIManager.gameFacilityValue = 1;
				ChangeFacility();
				break;
			case "Normal":
				// Normal needs UIManager.FacilityValue of at least 2, and Hard needs at least 3,
				// before the choice is accepted.
				if(UIManager.FacilityValue >= 2){
					UIManager.gameFacilityValue = 2;
				    ChangeFacility();
				}else{
					Message.TipMessage("Unlock after clear easy mode");
				}
				break;
			case "Hard":
				if(UIManager.FacilityValue >= 3){
					UIManager.gameFacilityValue = 3;
				    ChangeFacility();
				}else{
					Message.TipMessage("Unlock after clear medium mode");
				}
				break;
			default:
				// Any other button name is treated as a level index, and int.Parse throws if the
				// name is not a number. Flags and the confirm button are redrawn only when the
				// selected level actually changes.
				preLevel = UIManager.curLevelID;
				UIManager.curLevelID = int.Parse(curButton);
				if(preLevel != UIManager.curLevelID){
					FlagChange();
					ChangeConfirm();
				}
				break;
		}
	}
}
