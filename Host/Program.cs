using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for the first scene. It builds the persistent root that the
/// scene would hold (UIManager, PCManager, the UI parents and the menu background), then runs
/// frames until the game ends, printing which screen is open.
/// </summary>
public static class Program {
	public static void Main() {
		GameObject root = new GameObject("Manager");
		root.active = false;
		root.AddComponent<AudioSource>();

		PCManager pcManager = root.AddComponent<PCManager>();
		pcManager.pc = new PC[4];
		for(int i = 0; i < 4; i ++) {
			pcManager.pc[i] = new PC();
			pcManager.pc[i].fireAtt = pcManager.pc[i].dodgeAtt = pcManager.pc[i].armorAtt = 5;
			pcManager.pc[i].fireAttFull = pcManager.pc[i].dodgeAttFull = pcManager.pc[i].armorAttFull = 10;
			pcManager.pc[i].attUpCoins = new int[]{5000, 4000, 3000, 2000, 1500, 1200, 1000, 800, 600, 400};
		}

		UIManager manager = root.AddComponent<UIManager>();
		manager.uiState = UIManager.UISTATE.MainMenu;
		manager.music = new AudioClip[4];
		for(int i = 0; i < 4; i ++) {
			manager.music[i] = new AudioClip();
		}
		manager.uiParent = new GameObject("UI Root").transform;
		manager.uiParent.parent = root.transform;
		manager.texEffectsParent = new GameObject("TexEffects").transform;
		manager.texEffectsParent.parent = root.transform;

		GameObject mainMenu = new GameObject("MainMenu");
		Engine.Prefab(mainMenu);
		mainMenu.AddComponent<MainMenu>().anima = new UITweener[0];
		manager.currentMenu = new UIMenu[14];
		for(int i = 0; i < 14; i ++) {
			manager.currentMenu[i] = new UIMenu();
		}
		manager.currentMenu[(int)UIManager.UISTATE.MainMenu].obj = mainMenu.transform;

		GameObject background = new GameObject("MenuBackground");
		background.tag = "UIAnimaTag";
		background.AddComponent<Animation>();
		background.transform.parent = root.transform;

		root.active = true;
		UIManager.UISTATE shown = manager.uiState;
		Console.WriteLine("Screen: " + shown);
		while(!Engine.Quitting) {
			Engine.Step(1 / 60f);
			if(manager.uiState != shown) {
				shown = manager.uiState;
				Console.WriteLine("Screen: " + shown);
			}
		}
	}
}
