/*
 * Test base class that rebuilds the game's persistent menu root in code and offers helpers to
 * drive it. The constructor first restores every mutable static field of the game's namespace-less
 * types to a snapshot taken on first use, so tests do not leak state into each other. It then
 * builds a UIManager and PCManager on an inactive root, creates one prefab per UISTATE screen with
 * its public fields filled by reflection, and activates the root last. The helpers open screens,
 * press buttons, read tips, answer dialogs, register the level scenes and play a level from the
 * loading screen.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds in code what the game's scenes and prefabs would hold: the persistent root of the first
/// scene with every screen prefab, and a level scene. Each test starts from a clean engine.
/// </summary>
public abstract class World {
	public UIManager manager;
	public PCManager player;
	public GameObject root, background, selectPlaneObj, levelsObj, giftTip;
	/// <summary>
	/// Static field values captured once; arrays are stored as clones, so elements changed later by
	/// a test do not alter the snapshot.
	/// </summary>
	static Dictionary<FieldInfo, object> statics;
	/// <summary>
	/// Array lengths used by Fill, keyed by field name; any other array field gets 4 elements.
	/// </summary>
	static readonly Dictionary<string, int> lengths = new Dictionary<string, int> {
		{"group", 2}, {"starSprite", 3}, {"bgSprite", 3}, {"flagSprite", 10}, {"arrowSprite", 10},
		{"levelTex", 10}, {"enemeLabel", 6}, {"enemySprite", 6}, {"xSprite", 6}, {"upSprite01", 5},
		{"upSprite02", 5}, {"upSprite03", 5}, {"tween", 2}, {"anima", 2}, {"la", 2}};

	protected World() {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		if(statics == null) {
			statics = new Dictionary<FieldInfo, object>();
			foreach(Type type in typeof(UIManager).Assembly.GetTypes()) {
				// Static fields of open generic types cannot be read, so those types are skipped.
				if(type.Namespace != null || type.IsGenericTypeDefinition) continue;
				foreach(FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
					// Constants and readonly fields are skipped because they cannot be reassigned.
					if(!f.IsLiteral && !f.IsInitOnly) statics[f] = f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null);
				}
			}
		}
		// Arrays are cloned again on restore, so each test gets its own copy and the snapshot
		// stays unchanged.
		foreach(var s in statics) s.Key.SetValue(null, s.Value is Array a ? a.Clone() : s.Value);
		root = new GameObject("Manager");
		// The root stays inactive until every field is set, then it is activated at the end of the
		// constructor.
		root.active = false;
		root.AddComponent<AudioSource>();
		player = root.AddComponent<PCManager>();
		player.pc = new PC[4];
		for(int i = 0; i < 4; i ++) {
			// Each of the four planes starts at half of its full stats, and attUpCoins holds ten
			// upgrade prices.
			player.pc[i] = new PC { fireAtt = 5, dodgeAtt = 5, armorAtt = 5, fireAttFull = 10, dodgeAttFull = 10, armorAttFull = 10,
				attUpCoins = new int[]{900, 800, 700, 600, 500, 400, 300, 200, 100, 50} };
		}
		player.wingman = Child(root, "wingman");
		manager = root.AddComponent<UIManager>();
		manager.uiState = UIManager.UISTATE.WaitStart;
		manager.music = new AudioClip[]{new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip()};
		manager.uiParent = Child(root, "UI Root").transform;
		manager.texEffectsParent = Child(root, "TexEffects").transform;
		background = Child(root, "MenuBackground", "UIAnimaTag");
		background.AddComponent<Animation>();
		Child(root, "uiAnimaCamera", "uiAnimaCameraTag").AddComponent<TweenTransform>().enabled = false;
		Child(root, "CameraA", "CameraA");
		selectPlaneObj = Child(root, "SelectPlane3D", "SelectPlaneTag");
		// Array position matches the UISTATE value. Slot 0 has no script, so its prefab gets only
		// an AudioSource.
		Type[] screens = {null, typeof(MainMenu), typeof(SelectPlane), typeof(SelectLevels), typeof(Loading), typeof(GameRun),
			typeof(Pause), typeof(Setting), typeof(GameWin), typeof(GameFail), typeof(Shop), typeof(Help), typeof(About), typeof(Achievement)};
		manager.currentMenu = new UIMenu[screens.Length];
		for(int i = 0; i < screens.Length; i ++) {
			// Each prefab is named after its enum value. Depth falls with the index, so
			// Achievement (13) gets -13.
			manager.currentMenu[i] = new UIMenu { obj = Prefab(((UIManager.UISTATE)i).ToString(), screens[i]).transform, depth = -i };
		}
		manager.currentMenu[1].obj.GetComponent<MainMenu>().enabled = false;
		// Slot 5 is the GameRun screen.
		manager.currentMenu[5].obj.tag = "GameRunTag";
		giftTip = Prefab("GiftTip", typeof(GiftTip));
		manager.currentMenu[5].obj.GetComponent<GameRun>().superGiftObj = giftTip;
		manager.giftObj = Prefab("Gift", typeof(Gift)).transform;
		manager.unlockLevelsObj = Prefab("UnlockLevels", typeof(UnlockLevels));
		manager.winTipPrefab = Prefab("WinTip", typeof(TexEffects)).transform;
		root.active = true;
	}

	/// <summary>A screen or object prefab: its component's fields filled with children holding what they need.</summary>
	public static GameObject Prefab(string name, Type script) {
		GameObject go = new GameObject(name);
		Engine.Prefab(go);
		go.AddComponent<AudioSource>();
		if(script != null) Fill(Add(go, script), go, go);
		return go;
	}

	public static Component Add(GameObject go, Type type) {
		// Calls the generic AddComponent<T>() through reflection, because the component type is
		// only known at run time.
		return (Component)typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type).Invoke(go, null);
	}

	public static GameObject Child(GameObject parent, string name, string tag = null) {
		GameObject go = new GameObject(name);
		if(tag != null) go.tag = tag;
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>Fills each empty public field of target with a child of owner holding that type.</summary>
	public static void Fill(object target, GameObject owner, GameObject screen) {
		foreach(FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			// Fields that already hold a value are left as they are. Empty arrays count as unset
			// and are refilled.
			if(f.GetValue(target) != null && !(f.GetValue(target) is Array a && a.Length == 0)) continue;
			Type t = f.FieldType;
			if(t.IsArray) {
				// For example, flagSprite becomes 10 elements, each held by its own child named
				// flagSprite0 through flagSprite9.
				Array array = Array.CreateInstance(t.GetElementType(), lengths.TryGetValue(f.Name, out int n) ? n : 4);
				for(int i = 0; i < array.Length; i ++) array.SetValue(Make(t.GetElementType(), owner, f.Name + i, screen), i);
				f.SetValue(target, array);
			} else {
				object value = Make(t, owner, f.Name, screen);
				// Make returns null for types it cannot build, such as strings, value types,
				// Camera and UIAtlas, so those fields keep their defaults.
				if(value != null) f.SetValue(target, value);
			}
		}
	}

	static object Make(Type t, GameObject owner, string name, GameObject screen) {
		if(t == typeof(GameObject)) return Child(owner, name);
		if(t == typeof(Transform)) return Child(owner, name).transform;
		if(t == typeof(Material)) return new Material();
		if(t == typeof(Texture)) return new Texture2D(4, 4);
		if(t == typeof(AudioClip)) return new AudioClip();
		// A field typed UITweener is filled with a TweenPosition.
		if(t == typeof(UITweener)) t = typeof(TweenPosition);
		if(typeof(Component).IsAssignableFrom(t) && t != typeof(Camera) && t != typeof(UIAtlas)) {
			Component c = Add(Child(owner, name), t);
			// Tweens start disabled and report to the screen's AnimaFinish when they finish.
			if(c is UITweener tween) {
				tween.enabled = false;
				tween.eventReceiver = screen;
				tween.callWhenFinished = "AnimaFinish";
			}
			if(c is Flower flower) flower.enabled = false;
			return c;
		}
		// Serializable plain classes are created and filled recursively, with their children
		// placed under the same owner.
		if(t.IsClass && Attribute.IsDefined(t, typeof(SerializableAttribute)) && t != typeof(string) && !t.IsArray) {
			object value = Activator.CreateInstance(t);
			Fill(value, owner, screen);
			return value;
		}
		return null;
	}

	/// <summary>Opens a screen as the game does and returns its script.</summary>
	public T Open<T>(UIManager.UISTATE state) where T : Component {
		manager.UpdateMenu(state);
		return Menu<T>(state);
	}

	public T Menu<T>(UIManager.UISTATE state) where T : Component {
		// menu is null when the screen is not open, so this returns null rather than throwing.
		Transform menu = manager.currentMenu[(int)state].menu;
		return menu ? menu.GetComponent<T>() : null;
	}

	public static void Press(Component screen, string button) {
		screen.SendMessage("ButtonMessage", button);
	}

	/// <summary>Objects live under the UI root with that name.</summary>
	public int Count(string name) {
		int n = 0;
		// Counts only direct children of the UI root, not deeper descendants.
		foreach(Transform t in Children(manager.uiParent)) if(t.name == name) n ++;
		return n;
	}

	public static List<Transform> Children(Transform parent) {
		List<Transform> list = new List<Transform>();
		foreach(Transform t in parent) list.Add(t);
		return list;
	}

	/// <summary>The labels of the live tips.</summary>
	public List<string> Tips() {
		List<string> tips = new List<string>();
		foreach(Transform t in Children(manager.uiParent)) if(t.name == "TipMessage") tips.Add(t.GetComponent<UILabel>().text);
		return tips;
	}

	/// <summary>Answers the open dialog as its button would.</summary>
	public void Answer(string button) {
		Transform dialog = manager.uiParent.Find("TipDialog");
		Assert.NotNull(dialog);
		// The named child of the dialog gets OnClick, and one 0.02-second step lets the response
		// take effect.
		dialog.Find(button).SendMessage("OnClick");
		Engine.Step(0.02f);
	}

	/// <summary>
	/// Registers the level scenes: the camera rig, the enemy parents, the player, ObjectValue and an
	/// ObjectBuffer holding the given prefabs; extra builds the rest of the level.
	/// </summary>
	public Transform control;
	/// <summary>
	/// The same build action is registered for GameScene01 to GameScene09, so any level index loads
	/// an identical scene.
	/// </summary>
	public void Levels(Action extra = null, params GameObject[] pooled) {
		Action build = () => {
			GameObject value = new GameObject("ObjectValue");
			// Ten boss health values, each set to 100.
			value.AddComponent<ObjectValue>().bossBlood = new int[]{100, 100, 100, 100, 100, 100, 100, 100, 100, 100};
			GameObject rig = new GameObject("Control");
			rig.tag = "Control";
			// The rig sits at height 70. Its camera is 30 above and 20 behind it, tilted 60
			// degrees down.
			rig.transform.position = new Vector3(0, 70, 0);
			rig.AddComponent<Control>().moveSpeed = 6;
			control = rig.transform;
			GameObject cam = Child(rig, "Camera", "MainCamera");
			cam.transform.localPosition = new Vector3(0, 30, -20);
			cam.transform.localRotation = Quaternion.Euler(60, 0, 0);
			cam.AddComponent<Camera>();
			Child(rig, "Plane", "Player").transform.localPosition = Vector3.zero;
			new GameObject("Planes").tag = "PlaneTag";
			new GameObject("Tanks").tag = "TankTag";
			GameObject buffer = new GameObject("ObjectBuffer");
			// The buffer stays inactive while its Buffer entries are set, and each pooled prefab
			// gets a pool size of 2.
			buffer.active = false;
			ObjectBuffer ob = buffer.AddComponent<ObjectBuffer>();
			ob.buffer = new Buffer[pooled.Length];
			for(int i = 0; i < pooled.Length; i ++) ob.buffer[i] = new Buffer { prefab = pooled[i], bufferSize = 2 };
			buffer.active = true;
			if(extra != null) extra();
		};
		for(int i = 1; i <= 9; i ++) Engine.Scene("GameScene0" + i, build);
	}

	/// <summary>Runs a level as the game does from the loading screen: the scene loads, then its start button opens the game screen.</summary>
	public GameRun Play() {
		// Opens the loading screen and runs 1.2 seconds so the scene can load before Start is
		// pressed.
		Loading loading = Open<Loading>(UIManager.UISTATE.Loading);
		Engine.Run(1.2f);
		Press(loading, "Start");
		Engine.Step(0.02f);
		return Menu<GameRun>(UIManager.UISTATE.GameRun);
	}
}
