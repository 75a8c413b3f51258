/*
 * Each test drives the game's screens through the Engine host. It starts a level, advances time
 * with Engine.Step (one frame) or Engine.Run (1/60 s frames), presses buttons and answers dialogs,
 * then checks static game state and what the screens show. That static state includes lives,
 * blood, gold, skill counts, unlocks, timeScale and uiState. Timed checks bracket each delay: one
 * wait just short of it expects no screen, and a slightly longer wait expects the screen.
 */
using UnityEngine;
using Xunit;
using S = UIManager.UISTATE;

public class GameTests : World {
	// A running level, the menu background hidden as SelectLevels leaves it.
	GameRun Game(params GameObject[] pooled) {
		Levels(null, pooled);
		UIManager.uiAnimaObj = background;
		background.active = false;
		return Play();
	}

	/// <summary>
	/// The time is run before the lookup, so a null result means the screen for that state has not
	/// appeared yet.
	/// </summary>
	T Wait<T>(S state, float seconds) where T : Component {
		Engine.Run(seconds);
		return Menu<T>(state);
	}

	[Fact]
	public void GameScreenFollowsPlayer() {
		GameRun g = Game();
		Engine.Run(1.1f);
		PCManager.life = 3; UIManager.golds = 77; UIManager.score = 450; PCManager.blood = 40;
		// One 0.02 s frame is enough for the screen's Update to copy the statics just set into the
		// labels checked next.
		Engine.Step(0.02f);
		Assert.Equal(new[]{"3", "77", "450"}, new[]{g.lifeLabel.text, g.goldLabel.text, g.scoreLabel.text});
		Assert.Equal("Blood_01", g.skillTipSprite.spriteName);
		Assert.True(g.skillTipTT.enabled);
		Engine.Run(0.5f);
		Assert.InRange(g.bloodObj.eulerAngles.z, 70, 95);
		Engine.Run(0.6f);
		// The third argument is xUnit's precision in decimal places, so z must round to 162.0.
		// eulerAngles always gives 0..360, so z is compared as a positive angle.
		Assert.Equal(162, g.bloodObj.eulerAngles.z, 1);
		Press(g, "SkillTip");
		Assert.Equal(100, PCManager.blood);
		Assert.Equal("1", g.skillLabel[1].text);
	}

	[Fact]
	public void SkillButtonsUseBuyGiftAndPause() {
		GameRun g = Game();
		// Switched off first so the later Skill04 purchase can be seen turning the wingman back
		// on.
		player.wingman.active = false;
		Press(g, "Skill01");
		Engine.Step(0.02f);
		Assert.True(PCManager.pcSkill);
		Assert.False(g.propBox[0].enabled);
		Assert.InRange(g.propWaitSprite[0].fillAmount, 0.9f, 0.999f);
		Assert.Equal("4", g.skillLabel[0].text);
		Engine.Run(2.1f);
		Assert.True(g.propBox[0].enabled);
		PCManager.blood = 10;
		UIManager.skillNum[2] = 1;
		Press(g, "Skill02");
		Press(g, "Skill03");
		Engine.Step(0.02f);
		Assert.Equal(80, PCManager.blood);
		Assert.Equal("L", g.fireSprite.spriteName);
		Press(g, "Skill04");
		// The buy dialog stops the game with timeScale 0 until Answer closes it, after which
		// timeScale is 1 again.
		Assert.Equal(0, Time.timeScale);
		Answer("Positive");
		// From the 20000 starting gold seen in GiftTipClosesOrBuysAllFourSkills, one purchase
		// leaves 18000.
		Assert.Equal(new[]{18000, 4, 4}, new[]{UIManager.golds, UIManager.skillNum[3], player.pc[0].fireLevel});
		Assert.True(player.wingman.active);
		Assert.Equal(1, Time.timeScale);
		Press(g, "Skill05");
		Assert.NotNull(manager.uiParent.Find("GiftTip(Clone)"));
		Press(g, "Pause");
		Assert.NotNull(Wait<Pause>(S.GamePause, 0.1f));
	}

	[Fact]
	public void SkillBuyWithoutCoinsGrantsNothingAndCrowdTipBombs() {
		GameRun g = Game();
		// One coin short of the 2000 that the revive in FailReviveForCoinsOrReturn accepts, so the
		// purchase grants nothing and skillNum keeps its starting 5, 2, 0, 0.
		UIManager.golds = 1999;
		Press(g, "Skill03");
		Assert.Equal(S.GamePause, manager.uiState);
		Answer("Positive");
		Assert.Equal(new[]{5, 2, 0, 0}, UIManager.skillNum);
		Assert.Equal(1999, UIManager.golds);
		Assert.Equal(S.GameRun, manager.uiState);
		Assert.Equal(1, Time.timeScale);
		UIManager.ScreenNpcNum = 6;
		Engine.Step(0.02f);
		// With six enemies counted on screen the tip shows B_01, while GameScreenFollowsPlayer,
		// with blood 40, gets Blood_01.
		Assert.Equal("B_01", g.skillTipSprite.spriteName);
		Press(g, "SkillTip");
		Assert.True(PCManager.pcSkill);
		Assert.Equal(4, UIManager.skillNum[0]);
	}

	[Fact]
	public void GiftTipClosesOrBuysAllFourSkills() {
		GameRun g = Game();
		Press(g, "Skill05");
		Transform tip = manager.uiParent.Find("GiftTip(Clone)");
		Press(tip, "close");
		Engine.Step(0.02f);
		// Assert.False on an engine Object uses its bool conversion, so it passes once the tip is
		// destroyed, although the reference is not null.
		Assert.False(tip);
		Assert.Equal(S.GameRun, manager.uiState);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(20000, UIManager.golds);
		Press(g, "Skill05");
		Press(manager.uiParent.Find("GiftTip(Clone)"), "buy");
		Answer("Positive");
		// Each of the four counts rises by 5, from 5, 2, 0, 0 to 10, 7, 5, 5.
		Assert.Equal(new[]{10, 7, 5, 5}, UIManager.skillNum);
		Assert.Equal(18000, UIManager.golds);
	}

	[Fact]
	public void PauseContinuesRestartsSetsAndReturns() {
		GameRun g = Game();
		Press(g, "Pause");
		Pause p = Wait<Pause>(S.GamePause, 1.1f);
		p.SendMessage("ChangeMusic");
		Assert.Equal("MusicOff", p.musicSprite.spriteName);
		Press(p, "Continue");
		Engine.Run(1.1f);
		Assert.False(p);
		Assert.Equal(S.GameRun, manager.uiState);
		Assert.Equal(1, Time.timeScale);
		Press(g, "Pause");
		Press(Wait<Pause>(S.GamePause, 1.1f), "Restart");
		// Kept before the restart so the old control object can be checked as destroyed
		// afterwards, while the control property gives the new one.
		Transform c = control;
		GameRun g2 = Wait<GameRun>(S.GameRun, 1.2f);
		Assert.False(g || c);
		Assert.True(control);
		Assert.True(g2);
		Assert.Equal(1, Time.timeScale);
		Press(g2, "Pause");
		Press(Wait<Pause>(S.GamePause, 1.1f), "Setting");
		Press(Wait<Setting>(S.GameSetting, 2.2f), "On");
		Press(Wait<Pause>(S.GamePause, 2.2f), "Return");
		Engine.Run(1.2f);
		Assert.Equal(S.MainMenu, manager.uiState);
		Assert.True(background.active);
		Assert.False(g2);
	}

	[Fact]
	public void GameOverShowsWinTipThenWinOnce() {
		Game();
		manager.GameOver(S.GameWin);
		Assert.Equal("WinTip(Clone)", Children(manager.texEffectsParent)[0].name);
		manager.GameOver(S.GameFail);
		// GameWin shows up between 7.9 and 8.1 s after the first GameOver. The GameFail call made
		// meanwhile never shows its screen, even 5 s later.
		Assert.Null(Wait<GameWin>(S.GameWin, 7.9f));
		Assert.NotNull(Wait<GameWin>(S.GameWin, 0.2f));
		Engine.Run(5);
		Assert.Null(Menu<GameFail>(S.GameFail));
	}

	[Fact]
	public void WinTalliesKillsUnlocksAndGoesNext() {
		Game();
		UIManager.curLevelID = 7;
		UIManager.enemyNum[0] = 3;
		UIManager.enemyNum[5] = 1;
		manager.GameOver(S.GameWin);
		GameWin w = Wait<GameWin>(S.GameWin, 8.1f);
		// Winning level 7 moves curLevelID to 8 and unlocks level 8 both in memory and in
		// PlayerPrefs.
		Assert.Equal(new[]{8, 1, 1, 2}, new[]{UIManager.curLevelID, UIManager.levelUnlock[8], PlayerPrefs.GetInt("levelUnlock8"), UIManager.FacilityValue});
		Engine.Run(1.2f);
		// Kill counts never set stay 0, as label 1 shows.
		Assert.Equal(new[]{"3", "0", "1"}, new[]{w.enemeLabel[0].text, w.enemeLabel[1].text, w.enemeLabel[5].text});
		Press(w, "Next");
		Engine.Run(1.2f);
		Assert.Equal(S.SelectPlane, manager.uiState);
		Assert.False(w || control);
	}

	[Fact]
	public void BossDeadWinsAfterThreeSecondsAndReturns() {
		Game();
		manager.BossDead();
		// BossDead delays the win: no GameWin after 2.9 s, one by 4.2 s.
		Assert.Null(Wait<GameWin>(S.GameWin, 2.9f));
		GameWin w = Wait<GameWin>(S.GameWin, 1.3f);
		Assert.Equal(1, UIManager.FacilityValue);
		Press(w, "Return");
		Engine.Run(1.2f);
		Assert.Equal(S.MainMenu, manager.uiState);
		Assert.True(background.active);
	}

	[Fact]
	public void FailCountsDownThenRestarts() {
		Game();
		manager.GameOver(S.GameFail);
		Assert.Null(Wait<GameFail>(S.GameFail, 3.9f));
		GameFail f = Wait<GameFail>(S.GameFail, 1.3f);
		Engine.Run(2.1f);
		// Shown about 5.2 s after GameOver, the screen reads 9 after 2.1 s more. It still holds
		// GameFail after 16 more seconds and goes back to SelectPlane after 4 more.
		Assert.Equal("9", f.timerLabel.text);
		Engine.Run(16);
		Assert.Equal(S.GameFail, manager.uiState);
		Engine.Run(4);
		Assert.Equal(S.SelectPlane, manager.uiState);
		Assert.False(f);
	}

	[Fact]
	public void FailReviveForCoinsOrReturn() {
		Game();
		manager.GameOver(S.GameFail);
		GameFail f = Wait<GameFail>(S.GameFail, 5.2f);
		UIManager.golds = 1999;
		Press(f, "Resurgence");
		Answer("Negative");
		// Negative closes the dialog without spending, so no TipDialog is left.
		Assert.Equal(0, Count("TipDialog"));
		Press(f, "Resurgence");
		Answer("Positive");
		Assert.Equal(new[]{"Low Coins"}, Tips());
		UIManager.golds = 2000;
		// The revive is bought with the timer at 1. With exactly 2000 gold it leaves 0 gold and
		// sets life from 0 to 1, and the player goes back to birth.
		PCManager.life = 0;
		Engine.Run(19.5f);
		Assert.Equal("1", f.timerLabel.text);
		Press(f, "Resurgence");
		Answer("Positive");
		Engine.Run(1.1f);
		Assert.False(f);
		Assert.Equal(new[]{0, 1}, new[]{UIManager.golds, PCManager.life});
		Assert.Equal(PCManager.PCSTATE.birth, player.pcState);
		Assert.Equal(S.GameRun, manager.uiState);
		manager.GameOver(S.GameFail);
		Press(Wait<GameFail>(S.GameFail, 5.2f), "Return");
		Engine.Run(1.2f);
		Assert.Equal(S.MainMenu, manager.uiState);
	}

	[Fact]
	public void TestFirePanelWithinBounds() {
		GameObject go = (GameObject)Object.Instantiate(Prefab("TestFire", typeof(TestFire)));
		go.transform.parent = manager.uiParent;
		TestFire t = go.GetComponent<TestFire>();
		Engine.Step(0.02f);
		Press(t, "1");
		Press(t, "3");
		// Pressed before any level runs, the buttons leave fire level and type at 0.
		Assert.Equal(0, player.pc[0].fireLevel + player.pc[0].fireType);
		Game();
		// After five presses of 1 and three of 3 the labels read fire 5 and type 3, and pressing 5
		// turns the wingman off.
		foreach(char c in "11111333") Press(t, c + "");
		Press(t, "5");
		Engine.Step(0.02f);
		Assert.Equal(new[]{"fire 5", "type 3"}, new[]{t.la[0].text, t.la[1].text});
		Assert.False(player.wingman.active);
		foreach(char c in "22222446") Press(t, c + "");
		Engine.Step(0.02f);
		// The second sequence brings both labels back to 1 and the wingman on again.
		Assert.Equal(new[]{"fire 1", "type 1"}, new[]{t.la[0].text, t.la[1].text});
		Assert.True(player.wingman.active);
	}

	[Fact]
	public void PlayerBirthSkillBloodBulletsAndDeath() {
		GameObject b = Prefab("Bullet", null);
		b.tag = "NpcBulletTag";
		Game(b);
		PCManager.blood = 50;
		Engine.Step(0.02f);
		Assert.Equal(100, PCManager.blood);
		Engine.Run(1);
		Assert.Equal(PCManager.PCSTATE.shoot, player.pcState);
		player.Skill();
		Engine.Run(1.9f);
		Assert.True(PCManager.pcSkill);
		Engine.Run(0.2f);
		Assert.False(PCManager.pcSkill);
		PCManager.blood = 50;
		// AddBlood caps at 100: 50 + 30 = 80, then 80 + 30 = 110 is held at 100.
		PCManager.AddBlood(30);
		Assert.Equal(80, PCManager.blood);
		PCManager.AddBlood(30);
		Assert.Equal(100, PCManager.blood);
		GameObject o = ObjectBuffer.InstantiateObject(b, Vector3.zero, Quaternion.identity);
		player.DestroyBullet();
		// DestroyBullet deactivates the pooled bullet instead of destroying it, so o is still a
		// live object.
		Assert.False(o.active);
		Assert.True(o);
		// Starting from type 0, three ChangeType calls give 1, 2, 0, which is i % 3.
		for(int i = 1; i <= 3; i ++) { player.ChangeType(); Assert.Equal(i % 3, player.pc[0].fireType); }
		player.pc[0].fireLevel = 2;
		player.BuyFire();
		Assert.Equal(new[]{2, 1, 4}, new[]{player.pc[0].buyPreFire, player.pc[0].buyFire, player.pc[0].fireLevel});
		PCManager.life = 2;
		PCManager.blood = 0;
		// With 2 lives, zero blood sends the player back to birth. After the 1.1 s rebirth, zero
		// blood gives dead, and the GameFail screen follows.
		Engine.Step(0.02f);
		Assert.Equal(PCManager.PCSTATE.birth, player.pcState);
		Engine.Run(1.1f);
		PCManager.blood = 0;
		Engine.Step(0.02f);
		Assert.Equal(PCManager.PCSTATE.dead, player.pcState);
		Assert.NotNull(Wait<GameFail>(S.GameFail, 4.1f));
	}

	[Fact]
	public void TipsLastTwoSecondsAndDialogsAnswer() {
		Engine.Step(0.02f);
		// With timeScale 0, Time.time stands still, yet the tip is gone between 1.9 and 2.1 s, so
		// tips are timed on unscaled time.
		Time.timeScale = 0;
		Message.TipMessage("hi");
		Engine.Run(1.9f);
		Assert.Equal(new[]{"hi"}, Tips());
		Engine.Run(0.2f);
		Assert.Empty(Tips());
		UIManager.openAllLevels = 0;
		// root receives ConfirmMessage only on Positive, which sets openAllLevels to 1 and shows
		// the Unlock Success tip.
		Message.TipDialog("Unlock", "all", root, "ConfirmMessage");
		Transform d = manager.uiParent.Find("TipDialog");
		Assert.Equal("Unlock all", d.Find("Title").GetComponent<UILabel>().text + " " + d.Find("Text").GetComponent<UILabel>().text);
		Answer("Negative");
		Assert.False(d);
		Assert.Equal(0, UIManager.openAllLevels);
		Message.TipDialog("Unlock", "all", root, "ConfirmMessage");
		Answer("Positive");
		Assert.Equal(1, UIManager.openAllLevels);
		Assert.Equal(new[]{"Unlock Success"}, Tips());
	}
}
