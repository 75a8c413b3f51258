/*
 * Shows a countdown to the next free coin gift and pays the gift out. Init switches between the
 * waiting and claimable objects from the shared UIManager.giftTime, and Update redraws the
 * remaining time each frame. GetCoins pays the current reward, sets the next countdown and
 * advances the gift index and reward tables kept on UIManager, then calls Init to refresh the
 * view.
 */
using UnityEngine;

public class Gift : MonoBehaviour {

	public GameObject wait;
	public GameObject get;
	public UILabel timeLabel;
	
	private int h;
	private int m;
	private int s;
	
	private string hl;
	private string ml;
	private string sl;
	
	private int coins;
	private int nextCoins;
	
	// Use this for initialization
	void Start () {
		Init();
	}
	
	void Init(){
		// A time of zero or below means the gift can be claimed now.
		if(UIManager.giftTime <= 0){
			NGUITools.SetActive(wait,false);
			NGUITools.SetActive(get,true);
		}else{
			NGUITools.SetActive(wait,true);
			NGUITools.SetActive(get,false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Init runs only when the time is exactly zero, so the view switches to the claim state on
		// the frame the countdown reaches zero.
		if(UIManager.giftTime == 0){
			Init();
		}
		
		// Example: a giftTime of 3725 gives h=1, m=2 and s=5, which is shown as 01:02:05.
		h = UIManager.giftTime/3600;
		m = (UIManager.giftTime/60)%60;
		s = UIManager.giftTime%60;
		
		if(h < 10){
			hl = "0"+h;
		}else{
			hl = h.ToString();
		}
		
		if(m < 10){
			ml = "0"+m;
		}else{
			ml = m.ToString();
		}
		
		if(s < 10){
			sl = "0"+s;
		}else{
			sl = s.ToString();
		}
		
		timeLabel.text = hl+":"+ml+":"+sl;
	}
	
	/// <summary>
	/// While getGiftIndex is below 3, each claim pays the next getGiftCoins entry and waits the
	/// matching getGiftTime. After that, each claim pays the sum of all three entries, then shifts
	/// both tables left and stores the sum last, so rewards keep growing. Example: coins 10, 20, 30
	/// pays 60, and the table becomes 20, 30, 60, so the next reward is 110.
	/// </summary>
	void GetCoins(){
		if(UIManager.getGiftIndex < 3){
			UIManager.giftTime = UIManager.getGiftTime[UIManager.getGiftIndex];
			
			coins = UIManager.getGiftCoins[UIManager.getGiftIndex];
			UIManager.AddGold(coins);
			
			UIManager.getGiftIndex++;
			
			if(UIManager.getGiftIndex == 3){
				// After the third claim, the next payout comes from the summing branch, so the
				// announced amount is the sum of all three entries.
				nextCoins = UIManager.getGiftCoins[0]+UIManager.getGiftCoins[1]+UIManager.getGiftCoins[2];
				
				Message.TipMessage("Obtain"+coins+"coins,Obtain"+nextCoins+"coins next time");
			}else{
				nextCoins = UIManager.getGiftCoins[UIManager.getGiftIndex];
				
				Message.TipMessage("Obtain"+coins+"coins,Obtain"+nextCoins+"coins next time");
			}
		}else{
			UIManager.giftTime = UIManager.getGiftTime[0] + UIManager.getGiftTime[1] + UIManager.getGiftTime[2];
			UIManager.getGiftTime[0] = UIManager.getGiftTime[1];
			UIManager.getGiftTime[1] = UIManager.getGiftTime[2];
			UIManager.getGiftTime[2] = UIManager.giftTime;
			
			coins = UIManager.getGiftCoins[0] + UIManager.getGiftCoins[1] + UIManager.getGiftCoins[2];
			UIManager.AddGold(coins);
			
			UIManager.getGiftCoins[0] = UIManager.getGiftCoins[1];
			UIManager.getGiftCoins[1] = UIManager.getGiftCoins[2];
			UIManager.getGiftCoins[2] = coins;
			
			nextCoins = UIManager.getGiftCoins[0]+UIManager.getGiftCoins[1]+UIManager.getGiftCoins[2];
			
			Message.TipMessage("Obtain"+coins+"coins,Obtain"+nextCoins+"coins next time");
		}
		
		// Init refreshes the view because giftTime has just changed.
		Init();
	}
}
