/*
 * Runs the in-game HUD. Start reads the player's starting values from the static PCManager and
 * UIManager fields. Each Update polls those fields again and redraws a label only when its value
 * has changed. Update also drives the skill-reminder banner, the prop cooldown fills and the
 * animated blood dial. ButtonMessage handles pause and the four skills. When a skill is out of
 * stock, it sets GamePause with timeScale 0 and opens a purchase dialog whose reply reaches
 * SkillMessage1, which restores GameRun and timeScale 1. skillTipType carries the chosen skill
 * from the button to that reply.
 */
using UnityEngine;

public class GameRun : MonoBehaviour {
	
	void Awake(){
		PCManager.life=1;
		//关闭之前的广告
		AdunionIns.Instance.CloseBannerAdCs();
		
		AdunionIns.Instance.ShowBannerAdCs(7);
		
	}
	
	//左上角的生命数
	public UILabel lifeLabel,goldLabel,scoreLabel;
	//血量
	public Transform bloodObj;
	//技能预警
	public TweenTransform skillTipTT;
	public UISprite skillTipSprite,skillTipBG,skillTipName;
	//技能数量
	public UILabel[] skillLabel;
	//技能态度闪烁
	public UISprite bloodSprite,fireSprite;
	//保存现在的生命数
	int curLife;
	
	//保存现在的血量
	int curBlood;
	
	//保存现在的金币数
	int curGold;
	
	//保存现在的分数
	int curScore;

	void Start () {
		//播放随机关卡音乐现在只有3首
		UIManager.UIManagerScript.PlayMusic(Random.Range(1,4));
		UIManager.UIManagerScript.Init();
		
		//开启点击按钮
		UIManager.isClickButton=false;
		
		//初始化血量
		curBlood=PCManager.blood;
		// The dial angle is (100 - blood) / 100 * 270, so 100 blood gives 0°, 40 gives 162° and 0
		// gives 270°.
		bloodObj.eulerAngles=new Vector3(0,0,(100-curBlood)/100.0f*270);
		
		//初始化金币
		curGold=UIManager.golds;
		curScore=UIManager.score;
		goldLabel.text=curGold.ToString();
		scoreLabel.text=curScore.ToString();
		
		curLife=PCManager.life;
		lifeLabel.text=curLife.ToString();
		
		ChangeSkillNum();
		ChangeFireType();
	}
	
	//控制道具时间
	public BoxCollider[] propBox;
	public UISprite[] propWaitSprite;
	/// <summary>
	/// A used prop's fill drops from 1 to 0 at 0.5 per scaled second, a cooldown of 2 seconds that
	/// stops while timeScale is 0. Its collider stays off until the fill reaches 0. propBox and
	/// propWaitSprite are paired by index.
	/// </summary>
	void ChangePropState(){
		for(int i=0;i<propWaitSprite.Length;i++){
			if(propWaitSprite[i].fillAmount>0){
				propBox[i].enabled=false;
				//更新道具时间
				propWaitSprite[i].fillAmount-=Time.deltaTime*0.5f;
			}else{
				propBox[i].enabled=true;
			}
		}
	}
	string[] fireName={"M","L","A"};
	/// <summary>
	/// Starting at -1 makes the first ChangeFireType call set the sprite. After that, the sprite is
	/// reassigned only when fireType changes. fireType 0, 1 or 2 picks "M", "L" or "A".
	/// </summary>
	int preFireName=-1;
	void ChangeFireType(){
		if(PCManager.PCManagerScript.pc[PCManager.PCManagerScript.currentPC].fireType!=preFireName){
			preFireName=PCManager.PCManagerScript.pc[PCManager.PCManagerScript.currentPC].fireType;
			fireSprite.spriteName=fireName[preFireName];
		}
	}
	/// <summary>
	/// Starting at 10 lets the first low-blood check fire at once. After that it fires at most once
	/// every 10 seconds, and the counter grows only while blood is 40 or lower and no banner is
	/// showing.
	/// </summary>
	float bloodTime=10;
	//判断敌机有几个
	void GetEnemyAtt(){
		// A crowd of 6 or more enemies wins over low blood and has no cooldown. If the crowd
		// persists, the banner reopens as soon as SkillTip closes it.
		if(skillTip){return;}
		
		if(UIManager.ScreenNpcNum>=6){
			skillTipType=0;
			skillTipSprite.spriteName="B_01";
			skillTipName.ChangeSprite("Ll",new Vector3(127,39,1));
			skillTipTT.Toggle();
			skillTip=true;
			skillTime=0;
			
		}else if(PCManager.blood<=40){
			bloodTime+=Time.deltaTime;
			if(bloodTime>=10){
				bloodTime=0;
				skillTipType=1;
				skillTipSprite.spriteName="Blood_01";
				skillTipName.ChangeSprite("h",new Vector3(127,39,1));
				skillTipTT.Toggle();
				skillTip=true;
				skillTime=0;
			}
		}
	}
	//技能提醒时间
	bool skillTip;
	//技能提醒的类型,0表示炸敌机,1表示加血
	int skillTipType;
	//技能提醒背景的index
	int skillIndex;
	//用来记录技能提醒经历的时间
	float skillTime;
	//用来表示技能背景中的纹理
	float skillUV;
	/// <summary>
	/// The banner closes after 3 seconds. skillUV grows at 10 per second, so the background frame
	/// advances about every 0.1 s, cycling donghuatiao_01 to _04. For example, skillIndex 3 becomes
	/// 4, wraps to 0, and shows _01.
	/// </summary>
	void SkillTip(){
		if(skillTip){
			skillTime+=Time.deltaTime;
			if(skillTime>3){
				skillTipTT.Toggle();
				skillTip=false;
			}
			skillUV+=Time.deltaTime*10;
			if(skillUV>1){
				skillUV=0;
				//切换背景的纹理
				skillIndex++;
				if(skillIndex>=4){skillIndex=0;}
				skillTipBG.spriteName="donghuatiao_0"+(skillIndex+1);
			}
		}
	}
	/// <summary>
	/// Label i shows UIManager.skillNum[i], so skillNum must have at least as many entries as there
	/// are labels.
	/// </summary>
	void ChangeSkillNum(){
		for(int i=0;i<skillLabel.Length;i++){
			skillLabel[i].text=UIManager.skillNum[i]+"";
		}
	}
	void Update () {
		//血变
		BloodFlash();
		
		//判断敌机是否过满,并提醒玩家使用技能
		GetEnemyAtt();
		
		//提醒玩家使用技能时播放的纹理变化
		SkillTip();
		
		//控制道具时间
		ChangePropState();
		
		//改变血量
		Blood();
		
		//改变主角火力类型
		ChangeFireType();
		
		//显示生命数
		if(curLife!=PCManager.life){
			curLife=PCManager.life;
			lifeLabel.text=curLife.ToString();
		}
		//显示金币数
		if(curGold!=UIManager.golds){
			curGold=UIManager.golds;
			goldLabel.text=curGold.ToString();
		}
		
		//如果积分改变,UI上更新积分
		if(curScore!=UIManager.score){
			curScore=UIManager.score;
			scoreLabel.text=curScore.ToString();
		}
	}
	//血变闪烁的时间
	float bFlash;
	bool flash;
	/// <summary>
	/// Once flash is set, alpha rises at 2 per second up to 0.6, which takes about 0.3 s, then
	/// falls back to 0 at the same rate. Blood runs after this in Update, so a new flash starts
	/// showing on the next frame.
	/// </summary>
	void BloodFlash(){
		if(flash){
			bFlash+=Time.deltaTime*2;
			if(bFlash>=0.6f){
				flash=false;
			}
		}else{
			bFlash-=Time.deltaTime*2;
			if(bFlash<=0){
				bFlash=0;
			}
		}
		bloodSprite.alpha=bFlash;
	}
	/// <summary>
	/// angle is the dial's current z rotation and targetAngle the rotation matching
	/// PCManager.blood. turn and turnSpeed keep a move going across frames until it reaches its
	/// target.
	/// </summary>
	float angle,targetAngle,turnSpeed;
	int turn;
	/// <summary>
	/// turn is 1 while the needle turns up, 2 while it turns down, 0 when at rest; turnSpeed is the
	/// whole gap per second, so the move takes about 1 s.
	/// </summary>
	void Blood(){
		if(curBlood!=PCManager.blood){
			flash=true;
			
			curBlood=PCManager.blood;
			// Worked example: blood going from 100 to 70 gives a target of 81°. From 0°, turn
			// becomes 1 and the speed becomes 81° per second.
			targetAngle=(100-curBlood)/100.0f*270;
			angle=bloodObj.eulerAngles.z;
			if(angle<0){
				angle=360-angle;
			}
			
			//判断有没有大于270的时候,有就纠正过来
			if(targetAngle>270){
				targetAngle=270;
			}
			
			//和当前角度进行判断
			if(angle<=targetAngle){
				turn=1;
				//变速值
				turnSpeed=targetAngle-angle;
			}else{
				turn=2;
				turnSpeed=angle-targetAngle;
			}
		}
		switch(turn){
			case 1:
				angle+=Time.deltaTime*turnSpeed;
				if(angle>=targetAngle){
					angle=targetAngle;
					turn=0;
				}
				bloodObj.eulerAngles=new Vector3(0,0,angle);
				break;
			case 2:
				angle-=Time.deltaTime*turnSpeed;
				if(angle<=targetAngle){
					angle=targetAngle;
					turn=0;
				}
				bloodObj.eulerAngles=new Vector3(0,0,angle);
				break;
		}
	}
	/// <summary>
	/// The game state and timeScale are restored for any reply, before the result is checked. On
	/// "Positive", one skill gains 5 and one is used at once through ButtonMessage. For example,
	/// skillTipType 2 raises skillNum[2] from 0 to 5, and "Skill03" drops it to 4. Type 4 adds 5 to
	/// all four skills.
	/// </summary>
	void SkillMessage(string result){
		//改变状态
		UIManager.UIManagerScript.uiState=UIManager.UISTATE.GameRun;
		Time.timeScale=1;
		
		if(result=="Positive"){
			if(skillTipType==4){
				UIManager.skillNum[0]+=5;
				UIManager.skillNum[1]+=5;
				UIManager.skillNum[2]+=5;
				UIManager.skillNum[3]+=5;
				ChangeSkillNum();
			}else{
				UIManager.skillNum[skillTipType]+=5;
				ChangeSkillNum();
				ButtonMessage("Skill0"+(skillTipType+1));
				UIManager.UIManagerScript.SaveData();
			}
		}
	}
	void SkillMessage1(string result){

		//改变状态
		UIManager.UIManagerScript.uiState=UIManager.UISTATE.GameRun;
		Time.timeScale=1;
		
		// Without enough coins, the native onBuy call is made instead. Any exception from it is
		// caught and ignored, so the game resumes either way.
		if(result=="Positive"){
			//花费金币兑换
			if(UIManager.LessGold(2000)){
				// skillTipType is set by the Skill0x buttons, and by Skill05 to 4 for the gift,
				// just before the dialog opens.
				if(skillTipType==4){
					UIManager.skillNum[0]+=5;
					UIManager.skillNum[1]+=5;
					UIManager.skillNum[2]+=5;
					UIManager.skillNum[3]+=5;
					ChangeSkillNum();
				}else{
					UIManager.skillNum[skillTipType]+=5;
					ChangeSkillNum();
					ButtonMessage("Skill0"+(skillTipType+1));
				}
				
				UIManager.UIManagerScript.SaveData();
				
			}else{
			
				try {
					AndroidJavaClass jc=new AndroidJavaClass("com.gamemenu.engine.SDK");
					jc.CallStatic("onBuy","");
				} catch(System.Exception) {
				}
			}
		}
		// A "buy" reply grants the same items as "Positive" but skips the coin check.
		if(result=="buy"){
			try {
				if(skillTipType==4){
					UIManager.skillNum[0]+=5;
					UIManager.skillNum[1]+=5;
					UIManager.skillNum[2]+=5;
					UIManager.skillNum[3]+=5;
					ChangeSkillNum();
				}else{
					UIManager.skillNum[skillTipType]+=5;
					ChangeSkillNum();
					ButtonMessage("Skill0"+(skillTipType+1));
				}
				UIManager.UIManagerScript.SaveData();
			} catch(System.Exception) {
			}
		}
	}
	public GameObject superGiftObj;
	/// <summary>
	/// All actions are ignored while UIManager.isClickButton is set. A skill in stock starts its
	/// 2-second prop cooldown, takes one from the stock and acts. With no stock, the game pauses
	/// and a purchase dialog opens, with skillTipType recording which skill SkillMessage1 should
	/// grant.
	/// </summary>
	void ButtonMessage(string name){
		
		if(UIManager.isClickButton){return;}
		
		switch(name){
			case "Pause":
				UIManager.isClickButton=true;
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.GamePause);
				break;
			case "Skill01":
				if(UIManager.skillNum[0]>0){
					propWaitSprite[0].fillAmount=1f;
					UIManager.skillNum[0]--;
					//发雷
					PCManager.PCManagerScript.Skill();
					ChangeSkillNum();
				}else{
					//购买道具
					UIManager.UIManagerScript.uiState=UIManager.UISTATE.GamePause;
					Time.timeScale=0;
					skillTipType=0;
					Message.TipDialog("Buy Props","super lightning bombard,cost 2000 coins",this.gameObject,"SkillMessage1");
				}
				break;
			case "Skill02":
				if(UIManager.skillNum[1]>0){
					propWaitSprite[1].fillAmount=1f;
					UIManager.skillNum[1]--;
					//加血
					PCManager.AddBlood(70);
					ChangeSkillNum();
				}else{
					//购买道具
					UIManager.UIManagerScript.uiState=UIManager.UISTATE.GamePause;
					Time.timeScale=0;
					skillTipType=1;
					Message.TipDialog("Buy Props","recover full HP,cost 2000 coins",this.gameObject,"SkillMessage1");
				}
				break;
			case "Skill03":
				if(UIManager.skillNum[2]>0){
					propWaitSprite[2].fillAmount=1f;
					UIManager.skillNum[2]--;
					//改变火力
					PCManager.PCManagerScript.ChangeType();
					ChangeSkillNum();
				}else{
					//购买道具
					UIManager.UIManagerScript.uiState=UIManager.UISTATE.GamePause;
					Time.timeScale=0;
					skillTipType=2;
					Message.TipDialog("Buy Props","change powerfull gun and fuel current plane for free,revive,cost 2000 coins",this.gameObject,"SkillMessage1");
				}
				break;
			case "Skill04":
				if(UIManager.skillNum[3]>0){
					propWaitSprite[3].fillAmount=1f;
					UIManager.skillNum[3]--;
					//召唤僚机
					PCManager.PCManagerScript.Wingman01(1);
					//僚机加油
					PCManager.PCManagerScript.BuyFire();
					ChangeSkillNum();
				}else{
					//购买道具
					UIManager.UIManagerScript.uiState=UIManager.UISTATE.GamePause;
					Time.timeScale=0;
					skillTipType=3;
					Message.TipDialog("Buy Props","wingman fighting,fuel current plane for free,revive,cost 2000 coins",this.gameObject,"SkillMessage1");
				}

				break;
			// Opens the gift panel under the UI parent at z -10 with the game paused. skillTipType
			// 4 makes a later SkillMessage or SkillMessage1 reply grant five of every skill.
			case "Skill05":
				UIManager.UIManagerScript.uiState=UIManager.UISTATE.GamePause;
				Time.timeScale=0;
				skillTipType=4;
				GameObject go=Instantiate(superGiftObj) as GameObject;
				go.transform.parent=UIManager.UIManagerScript.uiParent;
				go.transform.localPosition=new Vector3(0,0,-10);
				go.transform.localScale=Vector3.one;
				break;
			// Tapping the banner uses the suggested skill (0 for a crowd, 1 for low blood) without
			// starting a prop cooldown. The banner is hidden afterward in every case, even when a
			// purchase dialog opens.
			case "SkillTip":
				if(skillTipType==0){
					if(UIManager.skillNum[0]>0){
						UIManager.skillNum[0]--;
						//发雷
						PCManager.PCManagerScript.Skill();
						ChangeSkillNum();
					}else{
						//购买道具
						UIManager.UIManagerScript.uiState=UIManager.UISTATE.GamePause;
						Time.timeScale=0;
						skillTipType=0;
						Message.TipDialog("Buy Props","super lightning bombard,cost 2000 coins",this.gameObject,"SkillMessage1");
					}
				}else if(skillTipType==1){
					if(UIManager.skillNum[1]>0){
						UIManager.skillNum[1]--;
						//加血
						PCManager.AddBlood(70);
						ChangeSkillNum();
					}else{
						//购买道具
						UIManager.UIManagerScript.uiState=UIManager.UISTATE.GamePause;
						Time.timeScale=0;
						skillTipType=1;
						
						Message.TipDialog("Buy Props","recover full HP,cost 2000 coins",this.gameObject,"SkillMessage1");
					}
				}
				skillTipTT.Toggle();
				skillTip=false;
				break;
		}
	}
}
