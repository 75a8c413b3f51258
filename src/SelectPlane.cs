/*
 * Runs the plane selection screen: the player pages through four planes, buys locked ones with
 * coins, and spends coins on three upgradeable attributes of the current plane. Update drives a
 * small state machine on the state field: -1 waits for the first plane clip started in Start to
 * finish, 0 is the interactive screen, and 2 waits for the exit camera tween before returning to
 * the main menu. Button handling is gated by the shared UIManager.isClickButton lock. The lock is
 * taken while a clip or tween plays and released when CheckUIAnima sees the clip end or when a
 * branch finishes at once. ChangeAtt and ChangeBuyButton redraw the panel for curPlane from
 * UIManager.planeUnlock and PCManager data after each change.
 */
using UnityEngine;

public class SelectPlane : MonoBehaviour {
	private string curButton = "init";
	private int state = -1;
	
	public GameObject getGold;
	public Transform panel;
	public Name[] planeName;
	public UISprite fire;
	public UISprite dodge;
	public UISprite armor;
	public Transform[] shine;
	/// <summary>
	/// Unlock cost per plane, indexed by curPlane (0..3); ChangeBuyButton shows it and the Buy case
	/// charges it.
	/// </summary>
	private int[] price = new int[]{5000,5000,15000,30000};
	public UILabel coinsLabel;
	public GameObject payObj;
	public BoxCollider[] arrowBox;
	public Transform[] arrowTf;
	private int curPlane;
	private string[] planeAnima1 = new string[]{"plane01","plane02","plane03","plane04"};
	/// <summary>
	/// Backward clips, indexed by the new curPlane after a step back; one entry fewer than
	/// planeAnima1 because a backward step only lands on planes 0..2.
	/// </summary>
	private string[] planeAnima2 = new string[]{"plane02R","plane03R","plane04R"};
	private bool playNameAnima = false;
	/// <summary>
	/// Set by CheckUIAnima once it has seen planeAnima playing, so a later not-playing frame counts
	/// as an end and not as a clip that never started.
	/// </summary>
	private bool checkAnima = false;
	private Animation uiAnima;
	private TweenTransform uiAnimaCamera;
	private Transform CameraA;
	/// <summary>
	/// Clip that CheckUIAnima watches; it must be updated whenever a new clip is played.
	/// </summary>
	private string planeAnima;
	///////
	public TweenPosition attPanelTP;
	public UISprite attBlackSprite;
	public UISprite PowerfulUpgradeSprite;
	public BoxCollider attBlockCollider;
	public GameObject[] buttonObj;
	
	void Start () {
		NGUITools.SetActive(getGold,false);
		AdunionIns.Instance.CloseBannerAdCs();
		AdunionIns.Instance.ShowBannerAdCs(1);
		RenderSettings.ambientLight = new Color(0.64f,0.64f,0.64f,1);
		UIManager.UIManagerScript.PlayMusic(0);
		// The animation object is kept in a static, so later visits to this screen skip the tag
		// search.
		if(UIManager.uiAnimaObj==null)
			UIManager.uiAnimaObj = GameObject.FindGameObjectWithTag("UIAnimaTag");
		uiAnimaCamera = GameObject.FindGameObjectWithTag("uiAnimaCameraTag").GetComponent<TweenTransform>();
		CameraA = GameObject.FindGameObjectWithTag("CameraA").transform;
		uiAnima = UIManager.uiAnimaObj.GetComponent<Animation>();
		// Locks buttons until state -1 sees the first clip finish.
		UIManager.isClickButton = true;
		UIManager.UIFocus = "selectPlane";
		curPlane = 0;	
		uiAnima.CrossFade(planeAnima1[0], 0.5f);
		planeAnima = planeAnima1[0];
		// Starting the displayed count at the current balance leaves ChangeCoins nothing to
		// animate on entry.
		curCoins = UIManager.golds;
		coinsLabel.text = "c"+curCoins;
	}
	
	private int curCoins;
	private int coinsStep;
	private float coinsTime = 0;
	
	/// <summary>
	/// Unity calls OnEnable before Start, so this first redraw uses curPlane's default of 0.
	/// </summary>
	void OnEnable(){
		ChangeBuyButton();
		ChangeAtt();
	}
	
	void Update () {
		ChangeArrow();
		ChangeCoins();
		switch(state){
		case -1:
			if(CheckUIAnima()){
				NGUITools.SetActive(getGold,true);
				panel.localScale = Vector3.one;
				// Invoke with zero delay sets playNameAnima, which NameAnima then consumes in
				// state 0.
				Invoke("NameAnimaPlay",0);
				state = 0;
				UIManager.isClickButton = false;
			}
			break;
		case 0:
			NameAnima();
			// Releases the lock once the clip started by a plane change has ended.
			if(CheckUIAnima()){
				UIManager.isClickButton = false;
			}
			ChangeBuyButton();
			break;
		case 2:
			// The screen is destroyed only after the exit camera tween is no longer enabled, so
			// the camera move is not cut short.
			if(!uiAnimaCamera.enabled){
				Destroy(gameObject);
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.MainMenu);
			}
			break;
		}
		
	}
	
	/// <summary>
	/// The caller sets UIManager.UIFocus first. Focus back on selectPlane closes the attribute
	/// panel: the dimming sprite and blocking collider turn off and the three buttons return. Any
	/// other focus opens the panel and does the reverse. Both paths toggle the same tween, so
	/// opening and closing must alternate.
	/// </summary>
	private void AttPanel(){
		if(UIManager.UIFocus=="selectPlane"){
			attPanelTP.Toggle();
			attBlackSprite.enabled = false;
			attBlockCollider.enabled = false;
			NGUITools.SetActive(buttonObj[0],true);
			NGUITools.SetActive(buttonObj[1],true);
			NGUITools.SetActive(buttonObj[2],true);
		}
		else{
			attPanelTP.Toggle();
			attBlackSprite.enabled = true;
			attBlockCollider.enabled = true;
			NGUITools.SetActive(buttonObj[0],false);
			NGUITools.SetActive(buttonObj[1],false);
			NGUITools.SetActive(buttonObj[2],false);
		}
	}
	
	/// <summary>
	/// Moves the displayed coin count toward UIManager.golds. The timer grows by deltaTime times
	/// the gap, and each time it passes 1 the count moves a tenth of the gap (at least 1), clamped
	/// so it never passes the target. Example: a gap of 1000 at 60 fps adds about 16.7 per frame,
	/// so the count steps 100, then 90, then 81; a gap of 5 adds 0.083 per frame and steps by 1
	/// about every 13 frames.
	/// </summary>
	private void ChangeCoins(){
		if(curCoins!=UIManager.golds){
				if(curCoins<UIManager.golds){
					coinsTime+=Time.deltaTime*(UIManager.golds-curCoins);
					if(coinsTime>1){
						coinsStep = (UIManager.golds-curCoins)/10;
						if(coinsStep<1){
							coinsStep=1;
						}
						curCoins += coinsStep;
						if(curCoins>=UIManager.golds){
							curCoins = UIManager.golds;
						}
						coinsTime = 0;
						coinsLabel.text = "c"+curCoins;
					}
				}
				else{
					coinsTime+=Time.deltaTime*(curCoins-UIManager.golds);
					if(coinsTime>1){
						coinsStep = (curCoins-UIManager.golds)/10;
						if(coinsStep<1){
							coinsStep=1;
						}
						curCoins -= coinsStep;
						if(curCoins<=UIManager.golds){
							curCoins = UIManager.golds;
						}
						coinsTime = 0;
						coinsLabel.text = "c"+curCoins;
					}
				}
		}
	}
	
	
	private float addTime = 0;
	private bool changeAdd = false;
	
	private void AddSpriteFlash(){
		addTime += Time.deltaTime;
		if(addTime>0.3f){
			addTime = 0;
			changeAdd=!changeAdd;
		}
		if(changeAdd){
			if(PowerfulUpgradeObj.active){
				PowerfulUpgradeSprite.ChangeSprite("qianglishengji01",new Vector3(183,83,1));
			}
		}else{
			if(PowerfulUpgradeObj.active){
				PowerfulUpgradeSprite.ChangeSprite("qianglishengji",new Vector3(146,42,1));
			}
		}
	}
	
	public GameObject[] addAttButton;
	
	public GameObject PowerfulUpgradeObj;//强力升级
	
	/// <summary>
	/// For each attribute the next price is attUpCoins[full - current - 1], the same index the
	/// UpGrade cases charge, so the label shows what a click costs. Example: fireAttFull 10 and
	/// fireAtt 7 give index 2.
	/// </summary>
	private void ChangeAtt(){
		if(UIManager.planeUnlock[curPlane]==1){
			NGUITools.SetActive(buttonObj[1],true);
		}else{
			NGUITools.SetActive(buttonObj[1],false);
		}
		// At full level the button is hidden and the price lookup, which would use index -1, is
		// skipped.
		if(PCManager.PCManagerScript.pc[curPlane].fireAtt>=PCManager.PCManagerScript.pc[curPlane].fireAttFull){
			NGUITools.SetActive(addAttButton[0],false);
		}else{
			NGUITools.SetActive(addAttButton[0],true);
			int num = PCManager.PCManagerScript.pc[curPlane].fireAttFull-PCManager.PCManagerScript.pc[curPlane].fireAtt - 1;
			upLabel01.text = "c"+PCManager.PCManagerScript.pc[curPlane].attUpCoins[num];
		}
		if(PCManager.PCManagerScript.pc[curPlane].dodgeAtt>=PCManager.PCManagerScript.pc[curPlane].dodgeAttFull){
			NGUITools.SetActive(addAttButton[1],false);
		}else{
			NGUITools.SetActive(addAttButton[1],true);
			int num = PCManager.PCManagerScript.pc[curPlane].dodgeAttFull-PCManager.PCManagerScript.pc[curPlane].dodgeAtt - 1;
			upLabel02.text = "c"+PCManager.PCManagerScript.pc[curPlane].attUpCoins[num];
		}
		if(PCManager.PCManagerScript.pc[curPlane].armorAtt>=PCManager.PCManagerScript.pc[curPlane].armorAttFull){
			NGUITools.SetActive(addAttButton[2],false);
		}else{
			NGUITools.SetActive(addAttButton[2],true);
			int num = PCManager.PCManagerScript.pc[curPlane].armorAttFull-PCManager.PCManagerScript.pc[curPlane].armorAtt - 1;
			upLabel03.text = "c"+PCManager.PCManagerScript.pc[curPlane].attUpCoins[num];
		}

		// The dividend is cast to float so the ratio is not truncated to 0.
		fire.fillAmount = (float)PCManager.PCManagerScript.pc[curPlane].fireAtt/PCManager.PCManagerScript.pc[curPlane].fireAttFull;
		dodge.fillAmount = (float)PCManager.PCManagerScript.pc[curPlane].dodgeAtt/PCManager.PCManagerScript.pc[curPlane].dodgeAttFull;
		armor.fillAmount = (float)PCManager.PCManagerScript.pc[curPlane].armorAtt/PCManager.PCManagerScript.pc[curPlane].armorAttFull;
		// The shine marker sits at the end of the bar: a fill of 0.7 puts it at 0.7*220+2 = 156,
		// and a full bar hides it.
		if(fire.fillAmount>=1){
			NGUITools.SetActive(shine[0].gameObject,false);
		}else{
			NGUITools.SetActive(shine[0].gameObject,true);
			shine[0].localPosition = new Vector3(fire.fillAmount*220+2,0,0);
		}
		if(dodge.fillAmount>=1){
			NGUITools.SetActive(shine[1].gameObject,false);
		}else{
			NGUITools.SetActive(shine[1].gameObject,true);
			shine[1].localPosition = new Vector3(dodge.fillAmount*220+2,0,0);
		}
		if(armor.fillAmount>=1){
			NGUITools.SetActive(shine[2].gameObject,false);
		}else{
			NGUITools.SetActive(shine[2].gameObject,true);
			shine[2].localPosition = new Vector3(armor.fillAmount*220+2,0,0);
		}
		
		// Lights the first 5 minus remaining pips: with 3 levels left pips 0 and 1 are lit, and
		// with 5 or more left none are.
		for(int x=0;x<upSprite01.Length;x++){
			if(x<5-(PCManager.PCManagerScript.pc[curPlane].fireAttFull-PCManager.PCManagerScript.pc[curPlane].fireAtt)){
				upSprite01[x].enabled = true;
			}else{
				upSprite01[x].enabled = false;
			}
		}
		for(int x=0;x<upSprite02.Length;x++){
			if(x<5-(PCManager.PCManagerScript.pc[curPlane].dodgeAttFull-PCManager.PCManagerScript.pc[curPlane].dodgeAtt)){
				upSprite02[x].enabled = true;
			}else{
				upSprite02[x].enabled = false;
			}
		}
		for(int x=0;x<upSprite03.Length;x++){
			if(x<5-(PCManager.PCManagerScript.pc[curPlane].armorAttFull-PCManager.PCManagerScript.pc[curPlane].armorAtt)){
				upSprite03[x].enabled = true;
			}else{
				upSprite03[x].enabled = false;
			}
		}
	}
	
	public UISprite[] upSprite01;
	public UISprite[] upSprite02;
	public UISprite[] upSprite03;
	
	public UILabel upLabel01;
	public UILabel upLabel02;
	public UILabel upLabel03;
	
	/// <summary>
	/// Returns true on exactly one call, the first one after planeAnima was seen playing and then
	/// stopped. It only makes progress when called every frame, and a clip that is never seen
	/// playing never yields true.
	/// </summary>
	private bool CheckUIAnima(){
		if(!checkAnima){
			if(uiAnima.IsPlaying(planeAnima)){
				checkAnima = true;
			}
		}else{
			if(!uiAnima.IsPlaying(planeAnima)){
				checkAnima = false;
				return true;
			}
		}
		return false;
	}
	
	private void NameAnimaPlay(){
		playNameAnima=true;
	}
	
	public UISprite buySprite;
	public GameObject lockObj;
	public UILabel planePrice;
	
	private void ChangeBuyButton(){
		if(UIManager.planeUnlock[curPlane]==1){
			buySprite.ChangeSprite("Strengthen",new Vector3(176,78,1));
			NGUITools.SetActive(lockObj,false);
		}else{
			planePrice.text = "c"+price[curPlane];
			buySprite.ChangeSprite("buy",new Vector3(176,78,1));
			NGUITools.SetActive(lockObj,true);
		}
	}
	
	private float amount = 0;
	private bool nameAnimaRewind = false;
	
	/// <summary>
	/// Forward branch: amount rises at 4.5 per second, so curPlane's name fills in about 0.22 s
	/// while the other names are zeroed; then it arms the rewind and stops. When a plane change
	/// sets playNameAnima again, the rewind branch drains the first name still above zero,
	/// returning early each frame. Only when all names are empty does it reset amount, so the next
	/// call fills in the new name.
	/// </summary>
	private void NameAnima(){
		if(!playNameAnima)
			return;
		if(nameAnimaRewind){
			for(int x=0;x<planeName.Length;x++){
				if(planeName[x].name[0].fillAmount>0){
					planeName[x].name[0].fillAmount -= Time.deltaTime*4.5f;
					planeName[x].name[1].fillAmount -= Time.deltaTime*4.5f;
					return;
				}
			}
			nameAnimaRewind = false;
			amount = 0;
		}else{
			amount += Time.deltaTime*4.5f;
			if(amount>=1){
				amount = 1;
				nameAnimaRewind = true;
				playNameAnima = false;
			}
			planeName[curPlane].name[0].fillAmount = amount;
			planeName[curPlane].name[1].fillAmount = amount;
			for(int x = 0;x<planeName.Length;x++){
				if(x!=curPlane){
					planeName[x].name[0].fillAmount = 0;
					planeName[x].name[1].fillAmount = 0;
				}
			}
		}
	}
	
	/// <summary>
	/// A backward step plays the reverse clip at the new index, so moving from plane 2 to plane 1
	/// plays planeAnima2[1]. planeAnima is stored so CheckUIAnima waits on the clip that is
	/// actually playing.
	/// </summary>
	private void ChangePlane(bool Rewind){
		if(Rewind){
			uiAnima.Play(planeAnima2[curPlane]);
			planeAnima =  planeAnima2[curPlane];
		}else{
			uiAnima.Play(planeAnima1[curPlane]);
			planeAnima =  planeAnima1[curPlane];
		}
		ChangeAtt();
	}
	
	private float arrowOffset;
	private float t;
	
	/// <summary>
	/// t grows by 40 per second and PingPong folds it into 0..25, so each active arrow slides back
	/// and forth 25 units. Arrow 0 is disabled and centred at the last plane (3), and arrow 1 at
	/// the first plane (0), matching the bounds of the curPlane++ and curPlane-- branches.
	/// </summary>
	private void ChangeArrow(){
		t+=Time.deltaTime * 40;
		arrowOffset = Mathf.PingPong(t,25);
		if(curPlane==3){
			arrowBox[0].enabled = false;
			arrowTf[0].localPosition = new Vector3(0,0,0);
		}else{
			arrowBox[0].enabled = true;
			arrowTf[0].localPosition = new Vector3(-arrowOffset,0,0);
		}
		
		if(curPlane==0){
			arrowBox[1].enabled = false;
			arrowTf[1].localPosition = new Vector3(0,0,0);
		}else{
			arrowBox[1].enabled = true;
			arrowTf[1].localPosition = new Vector3(arrowOffset,0,0);
		}
	}
	
	private void AnimaFinish(){
		UIManager.isClickButton = false;
		curButton = string.Empty;
	}
	
	/// <summary>
	/// Dispatches on the button name; nothing runs while UIManager.isClickButton is set.
	/// </summary>
	private void ButtonMessage(string name){
		if(UIManager.isClickButton)
			return;
		curButton = name;
		switch(curButton){
		case "HintArrowsL":
			if(UIManager.UIFocus=="selectPlane"){
				UIManager.isClickButton =true;
				if(curPlane<3){
					curPlane++;
					ChangePlane(false);
					playNameAnima = true;
				}else{
					// At the last plane no clip plays, so the lock taken above is released at
					// once.
					UIManager.isClickButton =false;
				}
				ChangeArrow();
			}
			break;
		case "HintArrowsR":
			if(UIManager.UIFocus=="selectPlane"){
				UIManager.isClickButton =true;
				if(curPlane>0){
					curPlane--;
					ChangePlane(true);
					playNameAnima = true;
				}else{
					UIManager.isClickButton =false;
				}
				ChangeArrow();
			}
			break;
		case "Return1":
			if(UIManager.UIFocus=="UpAtt"){
				UIManager.UIFocus="selectPlane";
				AttPanel();
			}
			break;
		case "Return":
			if(UIManager.UIFocus=="selectPlane"){
				if(UIManager.UIManagerScript.curGiftObj){
					Destroy(UIManager.UIManagerScript.curGiftObj.gameObject);
				}
				UIManager.isClickButton = true;
				// Copying the current camera pose into CameraA and using it as the tween's start
				// makes the exit move begin where the camera is now. Setting state 2 leaves Update
				// to finish the exit.
				CameraA.position = uiAnimaCamera.transform.position;
				CameraA.rotation = uiAnimaCamera.transform.rotation;
				uiAnimaCamera.from = CameraA;
				NGUITools.SetActiveChildren(gameObject,false);
				uiAnimaCamera.Reset();
				uiAnimaCamera.enabled = true;
				state = 2;
			}
			break;
		case "Confirm":
			if(UIManager.UIFocus=="selectPlane"){
				UIManager.isClickButton = true;
				PCManager.PCManagerScript.currentPC = curPlane;
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.SelectLevels);
			}
			break;
		case "Buy":
			if(UIManager.UIFocus=="selectPlane"){
				UIManager.isClickButton = true;
				// For an unlocked plane this button opens the attribute panel instead; focus is
				// set before AttPanel reads it.
				if(UIManager.planeUnlock[curPlane]==1){
					UIManager.UIFocus = "UpAtt";
					AttPanel();
				}else{
					// On success the plane is unlocked, the panel is redrawn and the data is
					// saved. Either outcome releases the lock here because no animation follows.
					if(UIManager.LessGold(price[curPlane])){
						UIManager.planeUnlock[curPlane]=1;
						ChangeBuyButton();
						ChangeAtt();
						UIManager.isClickButton = false;
						UIManager.UIManagerScript.SaveData();
					}else{
						Message.TipMessage("Low Coins");
						UIManager.isClickButton = false;
					}
				}
			}
			break;
		case "Pay":
			UIManager.isClickButton = true;
			UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.GameShop);
			break;
		case "UpGrade01":
			// Uses the same price index that ChangeAtt shows on the label.
			int num1 = PCManager.PCManagerScript.pc[curPlane].fireAttFull-PCManager.PCManagerScript.pc[curPlane].fireAtt - 1;
			if(UIManager.LessGold(PCManager.PCManagerScript.pc[curPlane].attUpCoins[num1])){
				PCManager.PCManagerScript.pc[curPlane].fireAtt++;
				ChangeAtt();
			}else{
				Message.TipMessage("Low Coins");
			}
			break;
		case "UpGrade02":
			int num2 = PCManager.PCManagerScript.pc[curPlane].dodgeAttFull-PCManager.PCManagerScript.pc[curPlane].dodgeAtt - 1;
			if(UIManager.LessGold(PCManager.PCManagerScript.pc[curPlane].attUpCoins[num2])){
				PCManager.PCManagerScript.pc[curPlane].dodgeAtt++;
				ChangeAtt();
			}else{
				Message.TipMessage("Low Coins");
			}
			break;
		case "UpGrade03":
			int num3 = PCManager.PCManagerScript.pc[curPlane].armorAttFull-PCManager.PCManagerScript.pc[curPlane].armorAtt - 1;
			if(UIManager.LessGold(PCManager.PCManagerScript.pc[curPlane].attUpCoins[num3])){
				PCManager.PCManagerScript.pc[curPlane].armorAtt++;
				ChangeAtt();
			}else{
				Message.TipMessage("Low Coins");
			}
			break;
		case "PowerfulUpgrade":
			// The dialog opens only when activateTip is 0 and SDKAffirm is "0"; a nonzero
			// activateTip shows a tip instead.
			if(UIManager.activateTip==0){
				if(UIManager.SDKAffirm=="0"){
					Message.TipDialog(
						"强力升级",
						"无视极限,超越极限.一键强化登天！花费2元",
						gameObject,
						"PowerfulUpgradeMessage1");
				}
			}else{
				Message.TipMessage("游戏未激活,功能未开启");
			}
			break;
		}
	}
	
	/// <summary>
	/// On a "Positive" result, sets all three attributes of curPlane to 10 and redraws the panel.
	/// </summary>
	private void PowerfulUpgradeMessage(string result){
		if(result=="Positive"){
			UIManager.ChangeAchievement(0x7);
			PCManager.PCManagerScript.pc[curPlane].fireAtt = 10;
			PCManager.PCManagerScript.pc[curPlane].dodgeAtt = 10;
			PCManager.PCManagerScript.pc[curPlane].armorAtt = 10;
			ChangeAtt();
		}
	}
	
	private void PowerfulUpgradeMessage1(string result){
	}
}
