/*
 * Loading screen that asynchronously loads the next level's scene, or the "Null" scene after the
 * last level. When loading is done it stops time and shows a start object. The first click after
 * that, when no UI holds focus, destroys the screen, opens either the game run or the main menu,
 * and resumes time.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	
	public Transform load;
	private bool loadSuccess;
	
	public GameObject startObj;
	
	AsyncOperation async;
	
	// Use this for initialization
	IEnumerator Start () {
		NGUITools.SetActive(startObj,false);
		
		UIManager.UIFocus = string.Empty;
		
		yield return new WaitForSeconds(1);
		
		UIManager.isClickButton = false;
		
		// Level IDs 0 to 8 load GameScene01 to GameScene09, and any higher ID goes back to the
		// menu through the Null scene.
		if(UIManager.curLevelID + 1 > 9){
			StartCoroutine(Return());
		}else{
			StartCoroutine(Load());
		}
	}
	
	void ButtonMessage(string name) {
		if(UIManager.UIFocus == string.Empty && loadSuccess){
			// Clearing the flag first means a second click cannot repeat the transition.
			loadSuccess = false;
			
			if(UIManager.curLevelID + 1 > 9){
				GameObject.Destroy(gameObject);
				
				UIManager.uiAnimaObj.SetActiveRecursively(true);
				Transform tra = GameObject.FindGameObjectWithTag("uiAnimaCameraTag").transform;
				tra.position = new Vector3(-342.4666f, -303.0403f, -1037.841f);
				tra.rotation = Quaternion.Euler(334.1082f, 9.640488f, 4.180994f);
				
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.MainMenu);
			}else{
	
			UIManager.UIManagerScript.Init();
			
			GameObject.Destroy(gameObject);
			
			UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.GameRun); 
			}
			
			Time.timeScale = 1;
			UIManager.stopMove = false;
		}
	}
	// Update is called once per frame
	void Update () {
		// The rotation is scaled by deltaTime, so the spinner stops once loading finishes and sets
		// timeScale to 0.
		load.Rotate(-Vector3.forward * Time.deltaTime * 500);
	}
	
	IEnumerator Load(){
		async = Application.LoadLevelAsync("GameScene0"+(UIManager.curLevelID+1));
		
		yield return async;
		
		loadSuccess = true;

		// The game stays frozen until the player clicks, and that click sets timeScale back to 1.
		Time.timeScale = 0;
		
		NGUITools.SetActive(startObj,true);
	}

	IEnumerator Return(){
		async = Application.LoadLevelAsync("Null");
		
		yield return async;
		
		loadSuccess = true;
		
		Time.timeScale = 0;
		
		NGUITools.SetActive(startObj,true);
	}
}
