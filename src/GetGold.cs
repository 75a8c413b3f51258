using UnityEngine;

public class GetGold : MonoBehaviour {

	public Animation anima;
	float t;
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		t+=Time.deltaTime;
		// The button animation is started every 5 seconds, unless it is already playing.
		if(t>5){
			t=0;
			//真正播放动画的地方
			if(!anima.IsPlaying("Button")){
				
				anima.Play("Button");
			}
		}
	}
	
	//按钮的ButtonMessage
	void GetCoins(){
		
		AdunionIns.Instance.ShowPrizeCs(4,1);
	}
}
