/*
 * Runs a popup offering to unlock all levels. Start loads its four images from streaming assets,
 * and Update flashes the two unlock images. The popup removes itself once UIManager.openAllLevels
 * is 1, and the "close" button destroys it.
 */
using UnityEngine;
using System.Collections;

public class UnlockLevels : MonoBehaviour {

	public UITexture[] unlock;
	
	public GameObject obj;
	
	private float addTime;
	private bool changeAdd;
	/// <summary>
	/// Flips every 0.3 s, so unlock[0] and unlock[1] take turns being shown.
	/// </summary>
	private void AddSpriteFlash(){
		addTime += Time.deltaTime;
		if(addTime>0.3f){
			addTime = 0;
			changeAdd=!changeAdd;
		}
		if(changeAdd){
			unlock[0].enabled = true;
			unlock[1].enabled = false;
		}else{
			unlock[0].enabled = false;
			unlock[1].enabled = true;
		}
	}
	
	void Update () {
		AddSpriteFlash();
		if(UIManager.openAllLevels==1){
			Destroy(gameObject);
		}
	}
	
	IEnumerator Start(){
		string root = Application.streamingAssetsPath+"/unlockLevels/";
		if(Application.platform!=RuntimePlatform.Android){
			root = "file://"+root;
		}
		string[] url = new string[4];
		url[0] = root+"unlockLevels.png";
		url[1] = root+"unlock.png";
		url[2] = root+"unlock1.png";
		url[3] = root+"X.png";
		// All four requests start at once and are then awaited in order; a single error hides the
		// whole obj.
		WWW levelsImage = new WWW(url[0]);
		WWW unlockImage = new WWW(url[1]);
		WWW unlockImage1 = new WWW(url[2]);
		WWW closeImage = new WWW(url[3]);
		yield return levelsImage;
		yield return unlockImage;
		yield return unlockImage1;
		yield return closeImage;
		if(levelsImage.error==null && unlockImage.error==null && unlockImage1.error==null && closeImage.error==null){
			// Index mapping: slot 3 gets the levels image, slots 0 and 1 the two unlock images,
			// and slot 2 the close image.
			unlock[3].mainTexture = levelsImage.texture;
			unlock[3].MakePixelPerfect();
			unlock[0].mainTexture = unlockImage1.texture;
			unlock[0].MakePixelPerfect();
			unlock[1].mainTexture = unlockImage.texture;
			unlock[1].MakePixelPerfect();
			unlock[2].mainTexture = closeImage.texture;
			unlock[2].MakePixelPerfect();
		}else{
			obj.SetActiveRecursively(false);
		}
	}	
	
	private void ButtonMessage(string name){
		switch(name){		
		case "close":
			Destroy(gameObject);
			break;
		case "unlock":
			break;
		}

	}
}
