/*
 * Exercises the menu screens, dialogs, gifts, saving, audio and buttons through UIManager's static
 * and instance state. Each test runs on a fresh instance whose constructor first steps the engine
 * once. Screens are opened with Open, driven with Press and Answer, and run for a little over a
 * second so their tweens finish before the next state is checked. Tips and Count read the spawned
 * tip messages and clones. Output captures console writes, which is how the tests see the ad
 * requests that buttons make.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using S = UIManager.UISTATE;

public class MenuTests : World {
	public MenuTests() { Engine.Step(0.02f); }

	/// <summary>
	/// Captures everything written to Console.Out while the action runs, then restores the previous
	/// writer.
	/// </summary>
	static string Output(Action action) {
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		action();
		Console.SetOut(old);
		return sw.ToString();
	}

	[Fact]
	public void MainMenuButtonsOpenTheirScreensAfterTheTweens() {
		// Main-menu buttons 1, 3, 4 and 5 map to these states. Each switch waits for a tween: the
		// state is still MainMenu 0.5 s after the press, changes by 1.1 s, and the main menu
		// object is destroyed.
		foreach(var (button, state) in new[]{("1", S.SelectPlane), ("3", S.GameAchievement), ("4", S.About), ("5", S.Help)}) {
			MainMenu menu = Open<MainMenu>(S.MainMenu);
			// The flag is cleared before each press; the button test shows that a set flag blocks
			// clicks.
			UIManager.isClickButton = false;
			Press(menu, button);
			Engine.Run(0.5f);
			Assert.Equal(S.MainMenu, manager.uiState);
			Engine.Run(0.6f);
			Assert.Equal(state, manager.uiState);
			Assert.NotNull(Menu<Transform>(state));
			Assert.False(menu);
		}
	}

	[Fact]
	public void MainMenuGiftChallengeAndMusic() {
		MainMenu menu = Open<MainMenu>(S.MainMenu);
		// Pressing 7 twice still leaves a single Gift clone, parented under uiParent.
		Press(menu, "7");
		Press(menu, "7");
		Assert.Equal(1, Count("Gift(Clone)"));
		Assert.Same(manager.uiParent, manager.curGiftObj.parent);
		Press(menu, "challenge");
		Assert.Equal(1, Count("UnlockLevels(Clone)"));
		UIManager.playMusic = true;
		// ChangeMusic follows playMusic for both the sprite name and the manager's audio.
		menu.SendMessage("ChangeMusic");
		Assert.Equal("MusicOn", menu.musicSprite.spriteName);
		Assert.True(manager.audio.isPlaying);
		UIManager.playMusic = false;
		menu.SendMessage("ChangeMusic");
		Assert.Equal("MusicOff", menu.musicSprite.spriteName);
		Assert.False(manager.audio.isPlaying);
	}

	[Fact]
	public void QuitDialogSavesAndQuitsOnlyOnPositive() {
		MainMenu menu = Open<MainMenu>(S.MainMenu);
		// Button 6 opens a tip dialog. Negative only closes it; Positive quits and saves golds to
		// PlayerPrefs.
		Press(menu, "6");
		Answer("Negative");
		Assert.Equal(0, Count("TipDialog"));
		Assert.False(Engine.Quitting);
		UIManager.golds = 1234;
		Press(menu, "6");
		Answer("Positive");
		Assert.True(Engine.Quitting);
		Assert.Equal(1234, PlayerPrefs.GetInt("golds"));
	}

	[Fact]
	public void SettingsSwitchMusicAndGoBack() {
		MainMenu menu = Open<MainMenu>(S.MainMenu);
		// Settings opens about 1.1 s after button 2 is pressed, and the main menu stays alive
		// underneath.
		Press(menu, "2");
		Engine.Run(1.1f);
		Assert.Equal(S.GameSetting, manager.uiState);
		Assert.True(menu);
		Setting setting = Menu<Setting>(S.GameSetting);
		Engine.Run(1.1f);
		Press(setting, "On");
		Assert.True(UIManager.playMusic);
		Assert.True(manager.audio.isPlaying);
		// Choosing On or Off closes settings after its tween and returns to MainMenu, re-enabling
		// the menu's first animation.
		Engine.Run(1.1f);
		Assert.False(setting);
		Assert.Equal(S.MainMenu, manager.uiState);
		Assert.True(menu.anima[0].enabled);
		// With the main menu destroyed, leaving settings makes a new main menu.
		UnityEngine.Object.Destroy(menu.gameObject);
		setting = Open<Setting>(S.GameSetting);
		Engine.Run(1.1f);
		Press(setting, "Off");
		Assert.False(UIManager.playMusic);
		Assert.False(manager.audio.isPlaying);
		Engine.Run(1.1f);
		Assert.False(setting);
		Assert.True(Menu<MainMenu>(S.MainMenu));
	}

	[Fact]
	public void AchievementsShowStarsOnBothPages() {
		// Entries 1 and 6 are earned. On page one, star 1 shows and star 0 does not, and unearned
		// entry 0's background is half transparent. Entry 6 shows as star 1 on page two (6 − 5).
		UIManager.GameAchievement[1] = 1;
		UIManager.GameAchievement[6] = 1;
		Achievement screen = Open<Achievement>(S.GameAchievement);
		Engine.Run(2.2f);
		Assert.False(screen.group[0].starSprite[0].enabled);
		Assert.True(screen.group[0].starSprite[1].enabled);
		Assert.Equal(0.5f, screen.group[0].bgSprite[0].alpha);
		Press(screen, "Next");
		Engine.Run(2.2f);
		Assert.True(screen.group[1].obj.active);
		Assert.False(screen.group[0].obj.active);
		Assert.True(screen.group[1].starSprite[1].enabled);
		Assert.Equal("up", screen.button[0].spriteName);
		Press(screen, "Return");
		Engine.Run(1.1f);
		Assert.False(screen);
		Assert.Equal(S.MainMenu, manager.uiState);
	}

	[Fact]
	public void AboutLoadsItsPictureAndHelpReturns() {
		About about = Open<About>(S.About);
		Engine.Run(1.2f);
		// The about picture is scaled to (4, 2, 1). Both About and Help go back to the main menu
		// after Return and a 1.1 s tween.
		Assert.Equal(new Vector3(4, 2, 1), about.aboutTex.transform.localScale);
		Help help = Open<Help>(S.Help);
		Engine.Run(1.2f);
		foreach(Component screen in new Component[]{about, help}) {
			UIManager.isClickButton = false;
			Press(screen, "Return");
			Engine.Run(1.1f);
			Assert.False(screen);
			Assert.Equal(S.MainMenu, manager.uiState);
		}
	}

	[Fact]
	public void SelectPlaneBrowsesBuysUpgradesAndLeaves() {
		SelectPlane screen = Open<SelectPlane>(S.SelectPlane);
		Engine.Run(1.2f);
		Animation anima = background.GetComponent<Animation>();
		// The browse goes left twice and right once. It ends on a locked plane priced c5000, and
		// each move plays its plane animation on the background.
		Assert.False(screen.arrowBox[1].enabled);
		Press(screen, "HintArrowsL");
		Assert.True(anima.IsPlaying("plane02"));
		Engine.Run(1.1f);
		Press(screen, "HintArrowsL");
		Engine.Run(1.1f);
		Press(screen, "HintArrowsR");
		Assert.True(anima.IsPlaying("plane03R"));
		Engine.Run(1.1f);
		Assert.Equal("c5000", screen.planePrice.text);
		Assert.True(screen.lockObj.active);
		UIManager.golds = 0;
		// Buy with 0 golds still unlocks plane 1 and leaves golds at 0.
		Press(screen, "Buy");
		Assert.Equal(1, UIManager.planeUnlock[1]);
		Assert.False(screen.lockObj.active);
		Assert.True(UIManager.LessGold(15000) && UIManager.LessGold(30000));
		Assert.Equal(0, UIManager.golds);
		Press(screen, "Buy");
		Engine.Run(1.1f);
		UIManager.golds = 500;
		// The upgrade takes all 500 golds, raises fire attack to 6 and sets the bar to 0.6. A
		// second upgrade with no golds only tips Low Coins.
		Press(screen, "UpGrade01");
		Assert.Equal(0, UIManager.golds);
		Assert.Equal(6, player.pc[1].fireAtt);
		Assert.Equal(0.6f, screen.fire.fillAmount, 3);
		Press(screen, "UpGrade01");
		Assert.Equal(new[]{"Low Coins"}, Tips());
		Press(screen, "Return1");
		Engine.Run(1.1f);
		// Pay opens the shop. Confirm selects plane 1 and moves to level selection, and each
		// Return steps back one screen until the main menu.
		Press(screen, "Pay");
		Assert.Equal(S.GameShop, manager.uiState);
		Engine.Run(1.1f);
		Press(screen, "Confirm");
		Assert.Equal(1, player.currentPC);
		Assert.Equal(S.SelectLevels, manager.uiState);
		Engine.Run(1.2f);
		Press(Menu<SelectLevels>(S.SelectLevels), "Return");
		Engine.Run(1.1f);
		Press(screen, "Return");
		Engine.Run(1.1f);
		Assert.False(screen);
		Assert.Equal(S.MainMenu, manager.uiState);
	}

	[Fact]
	public void ShopTipsWhenNotActivatedAndReturns() {
		Shop shop = Open<Shop>(S.GameShop);
		Engine.Run(1.1f);
		// Item 1 gives no tip while activateTip is 0. With activateTip set to 1, item 3 shows the
		// fixed tip text.
		Press(shop, "1");
		Assert.Empty(Tips());
		UIManager.activateTip = 1;
		Press(shop, "3");
		Assert.Equal(new[]{"游戏未激活,功能未开启"}, Tips());
		Press(shop, "Return");
		Engine.Run(1.1f);
		Assert.False(shop);
		Assert.Equal(S.SelectPlane, manager.uiState);
	}

	[Fact]
	public void SelectLevelsFlagsDifficultyUnlockOfferAndConfirm() {
		// The flag sprites start as listed, and opening the screen hides the background that
		// uiAnimaObj points at.
		UIManager.uiAnimaObj = background;
		UIManager.levelUnlock[1] = 1;
		SelectLevels screen = Open<SelectLevels>(S.SelectLevels);
		Engine.Run(1.2f);
		Assert.Equal("xiaohongqiliang", screen.flagSprite[0].spriteName);
		Assert.Equal("xiaohongqi", screen.flagSprite[1].spriteName);
		Assert.Equal("xiaohongqi_01", screen.flagSprite[2].spriteName);
		Assert.False(background.active);
		// Level 2 swaps its flag sprite, hides the confirm box and sets _value to 1. Level 1
		// enables the confirm box.
		Press(screen, "2");
		Assert.Equal("xiaohongqiliang_01", screen.flagSprite[2].spriteName);
		Assert.False(screen.ConfirmBox.enabled);
		Assert.Equal(1, screen.levelMat.GetFloat("_value"));
		Press(screen, "1");
		Assert.True(screen.ConfirmBox.enabled);
		Press(screen, "Normal");
		// Normal is refused until easy mode is cleared. Hard copies FacilityValue into
		// gameFacilityValue and shows hard2.
		Assert.Equal(new[]{"Unlock after clear easy mode"}, Tips());
		UIManager.FacilityValue = 3;
		Press(screen, "Hard");
		Assert.Equal(3, UIManager.gameFacilityValue);
		Assert.Equal("hard2", screen.facility[2].spriteName);
		UIManager.openAllLevels = 0;
		// With openAllLevels at 0, Confirm opens the unlock popup instead of loading. Return shows
		// the background again.
		Press(screen, "Confirm");
		Assert.Equal(1, Count("UnlockLevels(Clone)"));
		Press(screen, "Return");
		Engine.Run(1.1f);
		Assert.False(screen);
		Assert.True(background.active);
		Assert.Equal(S.SelectPlane, manager.uiState);
		UIManager.openAllLevels = 1;
		screen = Open<SelectLevels>(S.SelectLevels);
		Engine.Run(1.2f);
		// With all levels open, Confirm moves to Loading and, after the tween, destroys this
		// screen and the select-plane object.
		Press(screen, "Confirm");
		Assert.Equal(S.Loading, manager.uiState);
		Engine.Run(1.1f);
		Assert.False(screen);
		Assert.False(selectPlaneObj);
	}

	[Fact]
	public void UnlockPopupPicturesBlinkCloseAndLeavesOnceOpen() {
		UIManager.openAllLevels = 0;
		manager.InsUnlockLevels();
		UnlockLevels popup = manager.uiParent.Find("UnlockLevels(Clone)").GetComponent<UnlockLevels>();
		Engine.Run(0.1f);
		// Picture 3 is (4, 4, 1) and the others are smaller. Pictures 0 and 1 alternate, swapping
		// between 0.1 s and 0.4 s.
		Assert.Equal(new Vector3(4, 4, 1), popup.unlock[3].transform.localScale);
		Assert.Equal(new Vector3(2, 3, 1), popup.unlock[0].transform.localScale);
		Assert.Equal(new Vector3(3, 2, 1), popup.unlock[1].transform.localScale);
		Assert.Equal(new Vector3(2, 2, 1), popup.unlock[2].transform.localScale);
		Assert.True(popup.unlock[1].enabled && !popup.unlock[0].enabled);
		Engine.Run(0.3f);
		Assert.True(popup.unlock[0].enabled && !popup.unlock[1].enabled);
		Press(popup, "close");
		Engine.Step(0.02f);
		Assert.False(popup);
		// A reopened popup stays up while openAllLevels is 0 and removes itself on the step after
		// it becomes 1.
		manager.InsUnlockLevels();
		Engine.Step(0.02f);
		Assert.Equal(1, Count("UnlockLevels(Clone)"));
		UIManager.openAllLevels = 1;
		Engine.Step(0.02f);
		Assert.Equal(0, Count("UnlockLevels(Clone)"));
	}

	[Fact]
	public void LoadingLoadsTheLevelAndStartOpensTheGame() {
		Levels();
		// Play returns non-null once loading is done. The game is in GameRun at normal time scale,
		// the manager holds the same rig, a PlaneTag object exists and no Loading screen is left.
		Assert.NotNull(Play());
		Assert.Equal(S.GameRun, manager.uiState);
		Assert.Equal(1, Time.timeScale);
		Assert.Same(control, manager.control);
		Assert.NotNull(GameObject.FindGameObjectWithTag("PlaneTag"));
		Assert.Null(Menu<Loading>(S.Loading));
	}

	[Fact]
	public void AppPauseOpensThePauseMenuOnlyInGame() {
		// A pause message outside a level keeps WaitStart. In GameRun it opens GamePause, and the
		// next step sets timeScale to 0.
		root.SendMessage("OnApplicationPause", true);
		Assert.Equal(S.WaitStart, manager.uiState);
		Levels();
		Play();
		root.SendMessage("OnApplicationPause", true);
		Assert.Equal(S.GamePause, manager.uiState);
		Engine.Step(0.02f);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void TimedGiftCountsDownAndPaysFromItsTables() {
		// 3725 s is 1 h 2 min 5 s, shown as 01:02:05. 20 s later it reads 01:01:45.
		UIManager.giftTime = 3725;
		manager.InsGift(0);
		Gift gift = manager.curGiftObj.GetComponent<Gift>();
		Engine.Step(0.02f);
		Assert.Equal("01:02:05", gift.timeLabel.text);
		Assert.False(gift.get.active);
		Engine.Run(20);
		Assert.Equal("01:01:45", gift.timeLabel.text);
		// A one-second timer runs out within 2.1 s and activates the get button.
		UIManager.giftTime = 1;
		Engine.Run(2.1f);
		Assert.True(gift.get.active);
		int[] paid = {100, 600, 1500, 2200, 4300, 8000};
		// Each GetCoins pays the next table entry (100, 600, 1500, 2200, 4300) and tips this
		// payment and the next. The sixth value appears only in the last tip.
		for(int i = 0; i < 5; i ++) {
			int golds = UIManager.golds;
			gift.SendMessage("GetCoins");
			Assert.Equal(golds + paid[i], UIManager.golds);
			Assert.Equal("Obtain" + paid[i] + "coins,Obtain" + paid[i + 1] + "coins next time", Tips()[0]);
			Assert.False(gift.get.active);
			UIManager.giftTime = 1;
			Engine.Run(2.1f);
		}
		Assert.Equal(new[]{1500, 2200, 4300}, UIManager.getGiftCoins);
		Assert.Equal(new[]{400, 620, 1170}, UIManager.getGiftTime);
	}

	[Fact]
	public void GetCoinsButtonBlinksAndAsksThePrizeAd() {
		GameObject button = new GameObject("GetGold");
		GetGold getGold = button.AddComponent<GetGold>();
		getGold.anima = button.AddComponent<Animation>();
		// The Button animation starts between 4.9 s and 5.1 s.
		Engine.Run(4.9f);
		Assert.False(getGold.anima.IsPlaying("Button"));
		Engine.Run(0.2f);
		Assert.True(getGold.anima.IsPlaying("Button"));
		int golds = UIManager.golds;
		// GetCoins only writes ShowPrizeCs; golds change when a GoldTo receives addCoin with the
		// amount as a string.
		Assert.Contains("ShowPrizeCs", Output(() => button.SendMessage("GetCoins")));
		Engine.Run(1);
		Assert.Equal(golds, UIManager.golds);
		new GameObject("GoldTo").AddComponent<GoldTo>().SendMessage("addCoin", "500");
		Assert.Equal(golds + 500, UIManager.golds);
	}

	[Fact]
	public void PropBarBuysFiveForTwoThousandCoins() {
		GameObject bar = new GameObject("SkillProps");
		SkillProps props = bar.AddComponent<SkillProps>();
		// Fill wires the bar's labels. Each purchase is answered Positive, and Skill02 leaves
		// golds at 18000.
		Fill(props, bar, bar);
		Press(props, "Skill02");
		Answer("Positive");
		Assert.Equal("7", props.skillLabel[1].text);
		Assert.Equal(18000, UIManager.golds);
		Press(props, "Skill05");
		Answer("Positive");
		Assert.Equal(new[]{10, 12, 5, 5}, UIManager.skillNum);
		// With 1999 golds, one below the price, Skill01 changes nothing and tips Low Coins.
		UIManager.golds = 1999;
		Press(props, "Skill01");
		Answer("Positive");
		Assert.Equal(10, UIManager.skillNum[0]);
		Assert.Equal(new[]{"Low Coins"}, Tips());
	}

	[Fact]
	public void AchievementsAwardedAtThresholdsOnce() {
		// Score 199999 and an AddEnemy(0) from 99998 give no tip. One more point and two
		// AddEnemy(2) calls set entries 6 and 5 with exactly two tips, so neither award repeats.
		UIManager.AddScore(199999);
		UIManager.hitEnemyNum = 99998;
		UIManager.AddEnemy(0);
		Assert.Empty(Tips());
		UIManager.AddScore(1);
		UIManager.AddEnemy(2);
		UIManager.AddEnemy(2);
		Assert.Equal(1, UIManager.GameAchievement[6]);
		Assert.Equal(1, UIManager.GameAchievement[5]);
		Assert.Equal(new[]{"Congratulations,Achieve Air Overlord", "Congratulations, Achieve the King of Destruction"}, Tips());
	}

	[Fact]
	public void ProgressSavedAndLoadedByTheNextStart() {
		UIManager.golds = 1234;
		UIManager.levelUnlock[3] = 1;
		UIManager.skillNum[2] = 9;
		player.pc[1].fireAtt = 8;
		// SaveData writes PlayerPrefs.txt beside the test binaries.
		manager.SaveData();
		Assert.Contains("golds=1234", File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt")));
		// The values are zeroed so that only loading can bring them back.
		UIManager.golds = UIManager.levelUnlock[3] = UIManager.skillNum[2] = 0;
		player.pc[1].fireAtt = 5;
		GameObject again = new GameObject("Manager");
		// The second UIManager is inactive until its menu and parent references are set. Its first
		// step then reloads all four saved values.
		again.active = false;
		UIManager next = again.AddComponent<UIManager>();
		next.currentMenu = manager.currentMenu;
		next.uiParent = manager.uiParent;
		again.active = true;
		Engine.Step(0.02f);
		Assert.Equal(1234, UIManager.golds);
		Assert.Equal(1, UIManager.levelUnlock[3]);
		Assert.Equal(9, UIManager.skillNum[2]);
		Assert.Equal(8, player.pc[1].fireAtt);
	}

	[Fact]
	public void MusicAndSoundsFollowTheSetting() {
		UIManager.playMusic = true;
		// PlayMusic sets the looping clip either way but plays it only while playMusic is set.
		manager.PlayMusic(2);
		Assert.Same(manager.music[2], manager.audio.clip);
		Assert.True(manager.audio.isPlaying && manager.audio.loop);
		UIManager.playMusic = false;
		manager.PlayMusic(1);
		Assert.Same(manager.music[1], manager.audio.clip);
		Assert.False(manager.audio.isPlaying);
		AudioSource sound = NGUITools.PlaySound(new AudioClip());
		sound.Stop();
		AudioClip clip = new AudioClip();
		// With music off, UIManager.PlaySound leaves the NGUI source stopped. A PlayMusic
		// component with music on plays its clip on that source at volume 0.6.
		UIManager.PlaySound(clip, 0.5f);
		Assert.False(sound.isPlaying);
		UIManager.playMusic = true;
		new GameObject("Sound").AddComponent<PlayMusic>().Audio = clip;
		Engine.Step(0.02f);
		Assert.Same(clip, sound.clip);
		Assert.Equal(0.6f, sound.volume);
		Assert.True(sound.isPlaying);
	}

	[Fact]
	public void ButtonsScaleWhilePressedAndSendTheirName() {
		MainMenu menu = Open<MainMenu>(S.MainMenu);
		GameObject seven = Child(menu.gameObject, "7");
		// The button scales its tween target to 1.1 while pressed and back to 1 on release.
		MyUIButton button = seven.AddComponent<MyUIButton>();
		button.sendTarget = menu.transform;
		button.functionName = "ButtonMessage";
		button.tweenTarget = seven.transform;
		Engine.Step(0.02f);
		seven.SendMessage("OnPress", true);
		Engine.Run(0.2f);
		Assert.Equal(1.1f, seven.transform.localScale.x, 3);
		seven.SendMessage("OnPress", false);
		Engine.Run(0.2f);
		Assert.Equal(1f, seven.transform.localScale.x, 3);
		// With isClickButton set, a press stays at scale 1 and the click opens no Gift. Once
		// cleared, the click sends ButtonMessage with the name 7 to the menu.
		UIManager.isClickButton = true;
		seven.SendMessage("OnPress", true);
		seven.SendMessage("OnClick");
		Engine.Run(0.2f);
		Assert.Equal(1f, seven.transform.localScale.x, 3);
		Assert.Equal(0, Count("Gift(Clone)"));
		UIManager.isClickButton = false;
		seven.SendMessage("OnClick");
		Assert.Equal(1, Count("Gift(Clone)"));
		MyUIButton1 advert = new GameObject("Ad").AddComponent<MyUIButton1>();
		// MyUIButton1 writes the full-screen ad request on click.
		Assert.Contains("ShowFullScreenAdCs gamedefault", Output(() => advert.SendMessage("OnClick")));
	}
}
