/*
 * Shows a two-page achievement list. Change fills in a page's stars from
 * UIManager.GameAchievement, and PlayTP slides that page's rows in or out. curButton is a small
 * state machine that each AnimaFinish call advances: "init" or "play" slides rows in and moves to
 * "playOver", and "playOver" unlocks input. While tweens run, UIManager.isClickButton stays true,
 * so ButtonMessage ignores clicks until the sequence ends.
 */
using UnityEngine;

[System.Serializable]
public class Group{
	public GameObject obj;
	public TweenPosition[] itemTP;
	public UISprite[] starSprite;
	public UISprite[] bgSprite;
}

public class Achievement : MonoBehaviour {
	
	public UITweener[] tween;
	
	public Group[] group;
	
	public UISprite[] button;
	
	//0上1下
	int prePage;
	int curPage;
	string curButton="init";
	
	void Start () {
		Change();
		UIManager.isClickButton=true;
		for(int i=0;i<tween.Length;i++){
			tween[i].Toggle();
		}
	}
	/// <summary>
	/// Row i sits at y = 200 - 100*i, so row 0 is at 200 and row 3 at -100. Opening moves rows from
	/// x -450 to 0, and closing moves them from 0 to 450. Reset restarts each tween from its new
	/// from value.
	/// </summary>
	void PlayTP(bool inv,int page){
		//true 是关闭
		if(inv==false){
			for(int i=0;i<group[page].itemTP.Length;i++){
				group[page].itemTP[i].from=new Vector3(-450,-i*100+200,0);
				group[page].itemTP[i].to=new Vector3(0,-i*100+200,0);
				group[page].itemTP[i].Reset();
				group[page].itemTP[i].enabled=true;
			}
		}else{
			for(int i=0;i<group[page].itemTP.Length;i++){
				group[page].itemTP[i].from=new Vector3(0,-i*100+200,0);
				group[page].itemTP[i].to=new Vector3(450,-i*100+200,0);
				group[page].itemTP[i].Reset();
				group[page].itemTP[i].enabled=true;
			}
		}
	}
	/// <summary>
	/// Page p shows achievements 5p to 5p+4. For example, star 2 on page 1 reads
	/// GameAchievement[7]. An earned entry shows its star at full background alpha; any other value
	/// hides the star and dims the background to 0.5.
	/// </summary>
	void Change(){
		if(curPage==0){
			button[0].ChangeSprite("down",new Vector3(96,36,1));
		}else{
			button[0].ChangeSprite("up",new Vector3(96,36,1));
		}
		button[0].MakePixelPerfect();
		for(int i=0;i<group[curPage].starSprite.Length;i++){
			if(UIManager.GameAchievement[i+curPage*5]==1){
				group[curPage].starSprite[i].enabled=true;
				group[curPage].bgSprite[i].alpha=1f;
			}else{
				group[curPage].starSprite[i].enabled=false;
				group[curPage].bgSprite[i].alpha=0.5f;
			}
		}
	}
	void AnimaFinish(){
		switch(curButton){
			case "init":
				PlayTP(false,curPage);
				curButton="playOver";
				break;
			case "playOver":
				UIManager.isClickButton=false;
				curButton=string.Empty;
				break;
			case "play":
				NGUITools.SetActive(group[prePage].obj,false);
				NGUITools.SetActive(group[curPage].obj,true);
				PlayTP(false,curPage);
				curButton="playOver";
				break;
			case "Return":
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.MainMenu);
				Destroy(this.gameObject);
				break;
		}
	
	}
	void ButtonMessage(string name){
		if(UIManager.isClickButton){return ;}
		curButton=name;
		switch(name){
			case "Return":
				UIManager.isClickButton=true;
				for(int i=0;i<tween.Length;i++){
					tween[i].Toggle();
				}
				break;
			// The old page slides out first and curPage flips right away, so Change fills in the
			// new page while the old page's object is still the one shown. The "play" step in
			// AnimaFinish then swaps the objects and slides the new rows in.
			case "Next":
				
				UIManager.isClickButton=true;
				prePage=curPage;
				if(curPage==0){
					PlayTP(true,curPage);
					curButton="play";
					curPage=1;
				}else{
					PlayTP(true,curPage);
					curButton="play";
					curPage=0;
				}
				Change();
				break;
		}
	}
}
