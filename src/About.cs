/*
 * Shows the About screen: it loads About.png from StreamingAssets into aboutTex, then plays the
 * panel tweens while input is locked. Each AnimaFinish call acts on the last button pressed: after
 * the opening it unlocks input, and after "Return" it opens the main menu and destroys this panel.
 */
using UnityEngine;
using System.Collections;

public class About : MonoBehaviour {

	public UITweener[] tween;
	public UITexture aboutTex;
	string curButton = "init"; 
	
	IEnumerator Start () {
		
		string url;
		if(Application.platform==RuntimePlatform.Android){
			url=Application.streamingAssetsPath + "/About.png";
		}else{
			url="file://"+Application.streamingAssetsPath + "/About.png";
		}
		WWW www = new WWW(url);
		yield return www;
		if(www.error==null){
			aboutTex.mainTexture=www.texture;
			aboutTex.MakePixelPerfect();
		}
		
		UIManager.isClickButton=true;
		for(int i=0;i<tween.Length;i++){
			tween[i].Toggle();
		}
	}
	void AnimaFinish(){
		switch(curButton){
			case "init":
				UIManager.isClickButton=false;
				break;
			case "Return":
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.MainMenu);
				Destroy(this.gameObject);
				break;
		}
		curButton=string.Empty;
	}
	void ButtonMessage(string name){
		if(UIManager.isClickButton){return ;}
		curButton=name;
		
		UIManager.isClickButton=true;
		switch(name){
			case "Return":
				for(int i=0;i<tween.Length;i++){
					tween[i].Toggle();
				}
				break;
		}
	}
}
