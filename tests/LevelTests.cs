/*
 * Runs the game's in-level behaviour on a stepped engine and checks the results: each boss fight,
 * terrain recycling and collisions, the player rig, pooling, random props, explosions, sprites and
 * guns. Each test gets a fresh instance, so the tagged bullet, reward and explosion prefabs are
 * rebuilt every time, and Tagged can count their live clones by tag. The Boss helper builds a boss
 * during level set-up and plays to the running state. It stores the boss and its part objects in
 * fields that Hit and Until read, so it must run before either. Won checks the shared outcome
 * after a boss is killed.
 */
using System;
using UnityEngine;
using Xunit;
using S = UIManager.UISTATE;

public class LevelTests : World {
	/// <summary>
	/// Prefab templates. Boss hands bullet and reward to Levels. The Pool test shows that only
	/// prefabs handed to Levels can be drawn from ObjectBuffer.
	/// </summary>
	GameObject bullet, reward, boom;
	/// <summary>
	/// Set by the Boss helper and read by the string overload of Until. It is typed as the base
	/// class, so Boss casts it back to T.
	/// </summary>
	Boss boss;
	/// <summary>
	/// One entry per gun. Entries stay null when Boss gets no part-name function, so Hit only works
	/// for bosses built with parts.
	/// </summary>
	GameObject[] parts;

	/// <summary>
	/// Tags are set after Prefab returns. They are what Tagged counts and what Won and TerrainHits
	/// look up.
	/// </summary>
	public LevelTests() {
		(bullet = Prefab("Bullet", null)).tag = "NpcBulletTag";
		(reward = Prefab("Reward", null)).tag = "Reward";
		(boom = Prefab("Boom", null)).tag = "Boom";
	}

	/// <summary>A level holding a boss at (0, y, z) with its guns and parts, played to GameRun.</summary>
	T Boss<T>(float y, float z, int guns, Func<int, string> part = null, Action<T> more = null) where T : Boss {
		// This callback runs as part of level set-up, not at this call, so the boss field is only
		// valid after Play.
		Levels(() => {
			GameObject go = new GameObject("Boss");
			// The object stays inactive until its fields are filled in. Unity starts components
			// only on active objects, so the boss starts with complete data when it is reactivated
			// below.
			go.active = false;
			go.transform.position = new Vector3(0, y, z);
			T b = go.AddComponent<T>();
			b.flower = new Flower[guns];
			parts = new GameObject[guns];
			// Each gun is a disabled Flower on its own child, firing every 0.5 s. The tests then
			// check which guns the boss turns on in each phase. Each part gets 10 blood, so a
			// single 10-point hit from Hit drains it.
			for(int i = 0; i < guns; i ++) {
				Flower f = b.flower[i] = Child(go, "f").AddComponent<Flower>();
				f.bullet = bullet;
				f.intervalTime = .5f;
				f.enabled = false;
				if(part != null) (parts[i] = Child(go, part(i))).AddComponent<BossPart>().blood = 10;
			}
			// GetField returns null for a type without a public obj field, and SetValue would then
			// throw, so only pass part for bosses that have one.
			if(part != null) typeof(T).GetField("obj").SetValue(b, parts);
			b.reward = reward;
			b.explosion = boom;
			Fill(b, go, go);
			// Per-test tweaks run before reactivation, so they take effect before the boss starts.
			if(more != null) more(b);
			go.active = true;
			boss = b;
		}, bullet, reward);
		Play();
		return (T)boss;
	}

	/// <summary>
	/// Sends exactly one part's worth of damage (10) to each listed part. Indices may repeat, as in
	/// Boss05.
	/// </summary>
	void Hit(params int[] ids) {
		foreach(int i in ids) parts[i].SendMessage("ApplyDamage", 10);
	}

	void Until(Func<bool> done) {
		// Steps at 60 frames per second until the condition holds, for at most 3000 steps (about
		// 50 s of game time). The final assert fails the test if the condition never became true.
		for(int i = 0; i < 3000 && !done(); i ++) Engine.Step(1 / 60f);
		Assert.True(done());
	}

	void Until(string state) { Until(() => boss.state == state); }

	/// <summary>
	/// FindGameObjectsWithTag returns only active objects, so pooled objects that have been
	/// deactivated are not counted.
	/// </summary>
	static int Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

	/// <summary>Score raised once by 300, the reward taken from the pool at flight height, the win screen after 8 s.</summary>
	void Won() {
		// The score must be 300 both here and after the win screen opens, so the reward is added
		// only once.
		Assert.Equal(300, UIManager.score);
		GameObject r = GameObject.FindGameObjectWithTag("Reward");
		Assert.Equal("Reward", r.transform.parent.name);
		Assert.Equal(control.position.y, r.transform.position.y, 2);
		// 7.8 s and then 0.3 s bracket the 8 s delay: there is no win screen at 7.8 s and there is
		// one by 8.1 s.
		Engine.Run(7.8f);
		Assert.Null(Menu<GameWin>(S.GameWin));
		Engine.Run(.3f);
		Assert.NotNull(Menu<GameWin>(S.GameWin));
		Assert.Equal(300, UIManager.score);
	}

	[Fact]
	public void Boss01() {
		// Layer 8 and a 6 s idle clip on the parent's Animation set the opening timing checked
		// below: no bullets at 3.9 s, and the gun firing by 5 s.
		Boss01 b = Boss<Boss01>(35, 60, 1, null, x => { x.gameObject.layer = 8; x.parent.gameObject.AddComponent<Animation>()["idle"].length = 6; });
		Engine.Run(3.9f);
		Assert.Equal(0, Tagged("NpcBulletTag"));
		Engine.Run(1.1f);
		Assert.True(b.flower[0].enabled);
		Assert.True(Tagged("NpcBulletTag") > 0);
		// Within 0.3 s the player skill moves the boss to destroy and stops its gun and fire
		// particles. One further 10-point hit is still needed to finish the fight.
		PCManager.PCManagerScript.Skill();
		Engine.Run(.3f);
		Assert.Equal("destroy", b.state);
		Assert.False(b.flower[0].enabled || b.fireParticle.emit);
		b.SendMessage("ApplyDamage", 10);
		Won();
		// Unity's bool conversion is false once the object is destroyed. Exactly one Boom clone is
		// expected.
		Assert.False(b);
		Assert.Equal(1, Tagged("Boom"));
	}

	[Fact]
	public void Boss04() {
		// Four guns, with parts named p0 to p3, at depth 100.
		Boss04 b = Boss<Boss04>(0, 100, 4, i => "p" + i);
		// Hitting part 0 starts move2. That pulls the rig below height 54 and stops its forward
		// speed, and part 0 still reports 10 blood afterwards.
		Hit(0);
		Until("move2");
		Assert.True(control.position.y < 54);
		Assert.Equal(0, manager.controlScript.moveSpeed);
		Assert.Equal(10, parts[0].GetComponent<BossPart>().blood);
		Until("shoot1");
		Assert.True(b.flower[3].enabled);
		// Hits on parts 0 to 2 alone do not end shoot1. The hit on part 3 ends the fight and
		// restores the rig speed to 6.
		Hit(0, 1, 2);
		Engine.Step(.02f);
		Assert.Equal("shoot1", b.state);
		Hit(3);
		Engine.Step(.02f);
		Assert.Equal(6, manager.controlScript.moveSpeed);
		Won();
	}

	[Fact]
	public void Boss05() {
		Boss05 b = Boss<Boss05>(0, 150, 5, i => "p" + i);
		// Using the skill before move2 leaves the boss's blood at 100.
		PCManager.PCManagerScript.Skill();
		Until("move2");
		Assert.Equal(100, b.blood);
		Assert.True(b.flower[4].enabled && parts[3].layer == 8);
		// Each destroyed part changes the fifth gun's interval: still 0.5 after parts 0 and 1, 2
		// after part 2 (which also drops the boss to layer 0), and 1 after part 3.
		Hit(0, 0, 1);
		Assert.Equal(.5f, b.flower[4].intervalTime);
		Hit(2);
		Assert.Equal(2, b.flower[4].intervalTime);
		Assert.Equal(0, b.gameObject.layer);
		Hit(3);
		Assert.Equal(1, b.flower[4].intervalTime);
		// A second skill disables the last gun before the win checks.
		PCManager.PCManagerScript.Skill();
		Engine.Run(.3f);
		Assert.False(b.flower[4].enabled);
		Won();
	}

	[Fact]
	public void Boss06() {
		// There are no parts, so damage goes straight to the boss.
		Boss06 b = Boss<Boss06>(0, 60, 2, null, x => x.gameObject.layer = 8);
		Until("shoot1");
		Flower[] f = b.flower;
		Assert.True(f[0].enabled && !f[1].enabled);
		// After each hit the expected guns depend only on blood: gun 0 fires below 30, gun 1 fires
		// above 50 or below 30, so neither fires between 30 and 50.
		foreach(int n in new[]{35, 20, 20}) {
			b.SendMessage("ApplyDamage", n);
			Engine.Step(.02f);
			Assert.Equal(b.blood < 30, f[0].enabled);
			Assert.Equal(b.blood > 50 || b.blood < 30, f[1].enabled);
		}
		// The skill leads to waitDestroy, which silences both guns, the second emitter and the
		// Boss06 animation.
		PCManager.PCManagerScript.Skill();
		Engine.Run(.2f);
		Assert.Equal("waitDestroy", b.state);
		Assert.False(f[0].enabled || f[1].enabled || b.emitter[1].emit || b.anim.IsPlaying("Boss06"));
		Won();
		// _Amount on the third material ends at 1, and the boss object is then destroyed.
		Assert.Equal(1, b.mat[2].GetFloat("_Amount"));
		Assert.False(b);
	}

	[Fact]
	public void Boss07() {
		// Twenty guns. Parts 0 and 1 are named BOSS07_16 and BOSS07_15, parts 17 to 19 are
		// BOSS07_04 down to BOSS07_02, and the rest use their index as the name.
		Boss07 b = Boss<Boss07>(0, 150, 20, i => i < 2 ? "BOSS07_1" + (6 - i) : i > 16 ? "BOSS07_0" + (21 - i) : "" + i,
			x => x.anima = Array.ConvertAll(new int[4], i => Child(x.gameObject, "a").AddComponent<Animation>()));
		// Five stages, taken in order. Each stage waits until its first part is on layer 8; then
		// every part in it must be firing, and must be silenced once hit.
		foreach(int[] stage in new[]{new[]{0, 1}, new[]{2, 3, 4, 5, 6}, new[]{7, 8, 9, 10, 11, 12, 13, 14}, new[]{15, 16, 17}, new[]{18, 19}}) {
			Until(() => parts[stage[0]].layer == 8);
			foreach(int i in stage) {
				// Parts 0 and 1 use anima 0 and 1, and parts 18 and 19 use anima 2 and 3 (i minus
				// 16). Even parts should rotate with Rotate01 and odd parts with Rotate02.
				Animation a = i < 2 ? b.anima[i] : i > 17 ? b.anima[i - 16] : null;
				Assert.True(b.flower[i].enabled);
				Assert.True(a == null || a.IsPlaying(i % 2 == 0 ? "Rotate01" : "Rotate02"));
				Hit(i);
				Assert.False(b.flower[i].enabled);
				// A null animation converts to false, so parts without one pass this check.
				Assert.False(a && (a.IsPlaying("Rotate01") || a.IsPlaying("Rotate02")));
			}
		}
		Engine.Step(.02f);
		Assert.Equal("dead", b.state);
		Won();
	}

	[Fact]
	public void Boss08() {
		// The boss sits 20 units below, with parts BOSS08_06 down to BOSS08_02.
		Boss08 b = Boss<Boss08>(-20, 100, 5, i => "BOSS08_0" + (6 - i));
		Until("shoot1");
		Assert.True(control.position.y < 64 && b.flower[1].enabled);
		// The skill during shoot1 moves parts 0 and 1 to layer 0 but leaves part 2 at its full 10
		// blood.
		PCManager.PCManagerScript.Skill();
		Engine.Step(.02f);
		Assert.True(parts[0].layer == 0 && parts[1].layer == 0);
		Assert.Equal(10, parts[2].GetComponent<BossPart>().blood);
		Engine.Run(2);
		Until("shoot2");
		Assert.True(b.flower[2].enabled);
		Hit(2);
		Until("shoot3");
		Assert.True(b.anima[0].IsPlaying("Rotate02") && b.anima[1].IsPlaying("Rotate01"));
		// Hitting part 3 stops only anima 0's Rotate02; anima 1 keeps rotating until part 4 ends
		// the fight.
		Hit(3);
		Assert.False(b.anima[0].IsPlaying("Rotate02"));
		Assert.True(b.anima[1].IsPlaying("Rotate01"));
		Hit(4);
		Engine.Step(.02f);
		Assert.Equal("dead", b.state);
		Won();
		// Four Boom clones are expected by the end.
		Assert.Equal(4, Tagged("Boom"));
	}

	/// <summary>
	/// Puts a box collider on a new object, or on a child of parent when one is given. A non-null
	/// tag is applied after creation.
	/// </summary>
	static Collider Col(string name, string tag = null, GameObject parent = null) {
		GameObject go = parent ? Child(parent, name, tag) : new GameObject(name);
		if(tag != null) go.tag = tag;
		return go.AddComponent<BoxCollider>();
	}

	[Fact]
	public void TerrainCycle() {
		Transform seg = Prefab("Seg", typeof(Collision)).transform;
		Transform g = null;
		Levels(() => {
			GeomorphicCycle c = new GameObject("Terrain").AddComponent<GeomorphicCycle>();
			// Two cycle entries of lengths 10 and 20 share one segment prefab, and the second
			// cycle is empty. One segment is placed under the terrain at the start.
			c.cycle1 = new[]{new Cycle{obj = seg, length = 10}, new Cycle{obj = seg, length = 20}};
			c.cycle2 = new Cycle[0];
			(g = c.transform).position = Vector3.one;
			UnityEngine.Object.Instantiate(seg).parent = g;
		});
		Play();
		Collider enter = Col("a", "TriggerEnter");
		// Each trigger entry on the newest segment appends the next one, offset by the previous
		// entry's length: 0 + 10 = 10, then 10 + 20 = 30, which is 20·i − 10.
		for(int i = 1; i < 3; i ++) {
			Children(g)[i - 1].SendMessage("OnTriggerEnter", enter);
			Assert.Equal(new Vector3(0, 0, i * 20 - 10), Children(g)[i].localPosition);
		}
		Assert.Equal(6, manager.controlScript.moveSpeed);
		// A third entry adds nothing, leaving three children, and stops the rig.
		Children(g)[2].SendMessage("OnTriggerEnter", enter);
		Assert.Equal(3, Children(g).Count);
		Assert.Equal(0, manager.controlScript.moveSpeed);
		// TriggerExit on the first segment removes it. The count is checked after a step because
		// Destroy takes effect at the end of the frame.
		Children(g)[0].SendMessage("OnTriggerEnter", Col("b", "TriggerExit"));
		Engine.Step(.02f);
		Assert.Equal(2, Children(g).Count);
	}

	[Fact]
	public void TerrainHits() {
		Levels();
		Play();
		// The reward and boom prefabs stand in for the two destroy effects, so the test can tell
		// them apart. A boss hit yields Boom 10 units below the camera; an NpcPlaneTag plane
		// yields Reward at the plane's own position. Both parent objects are destroyed.
		TerrainCollision t = new GameObject("T").AddComponent<TerrainCollision>();
		t.destroyParticle = reward;
		t.destroyParticle1 = boom;
		GameObject b = new GameObject("B"), p = new GameObject("P");
		Col("Boss", null, b).transform.position = new Vector3(0, 0, 60);
		Col("Plane", "NpcPlaneTag", p).transform.position = new Vector3(5, 70, 40);
		foreach(Transform c in new[]{Children(b.transform)[0], Children(p.transform)[0]}) t.SendMessage("OnTriggerEnter", c.GetComponent<Collider>());
		Engine.Step(.02f);
		Assert.False(b || p);
		Assert.Equal(manager.gameCameraTrans.position.y - 10, GameObject.FindGameObjectWithTag("Boom").transform.position.y, 3);
		Assert.Equal(new Vector3(5, 70, 40), GameObject.FindGameObjectWithTag("Reward").transform.position);
	}

	[Fact]
	public void ControlRig() {
		Levels();
		Play();
		Transform pc = control.Find("Plane");
		// Moving the plane sideways makes the rig follow, settling at x = −5 or 5, while it moves
		// forward at 6 per second: +3 after 0.5 s and +24 after 4 s.
		pc.localPosition = new Vector3(-30, 0, 0);
		float z = control.position.z;
		Engine.Run(.5f);
		Assert.Equal(0, control.position.x);
		Assert.Equal(z + 3, control.position.z, 3);
		Engine.Run(1.5f);
		Assert.Equal(-5, control.position.x, 0);
		pc.localPosition = new Vector3(30, 0, 0);
		Engine.Run(2);
		Assert.Equal(5, control.position.x, 0);
		// GamePause freezes the rig, so z stays at +24.
		manager.uiState = S.GamePause;
		Engine.Run(1);
		Assert.Equal(z + 24, control.position.z, 3);
		// In SelectLevels, forward motion resumes (+6 in 1 s), but x stays at 5 even though the
		// plane has been flipped to −30.
		manager.uiState = S.SelectLevels;
		pc.localPosition = -pc.localPosition;
		Engine.Run(1);
		Assert.Equal(5, control.position.x, 0);
		Assert.Equal(z + 30, control.position.z, 3);
	}

	[Fact]
	public void MoveRotateTexEffects() {
		Transform m = new GameObject("M").AddComponent<Move>().transform, r = new GameObject("R").AddComponent<Rotate>().transform;
		m.GetComponent<Move>().moveSpeed = 10;
		GameObject t = new GameObject("T");
		t.AddComponent<TexEffects>();
		// DestroyThis removes the TexEffects object.
		t.SendMessage("DestroyThis");
		Engine.Run(.1f);
		Assert.False(t);
		// Rotate turns on its own, reaching 280 degrees around z after 0.1 s. Move stays still
		// outside GameRun.
		Assert.Equal(280, r.eulerAngles.z, 2);
		Assert.Equal(Vector3.zero, m.position);
		manager.uiState = S.GameRun;
		Engine.Run(.5f);
		// Move advances at its speed only in GameRun: 10 × 0.5 = 5 along z.
		Assert.Equal(5, m.position.z, 3);
	}

	[Fact]
	public void Pool() {
		Levels(null, bullet);
		Play();
		Func<GameObject, GameObject> get = p => ObjectBuffer.InstantiateObject(p, Vector3.one, Quaternion.identity);
		GameObject a = get(bullet), b = get(bullet), c = get(bullet);
		Assert.NotSame(a, b);
		Assert.True(a.active && b.active && c.active);
		Assert.Equal(Vector3.one, b.transform.position);
		// The third clone is named CanDestroy, and DestroyBufferObject really destroys it. The
		// first clone is only deactivated and is handed out again.
		Assert.Equal("CanDestroy", c.name);
		ObjectBuffer.DestroyBufferObject(a);
		ObjectBuffer.DestroyBufferObject(c);
		Engine.Step(.02f);
		Assert.False(c);
		Assert.True(a && !a.active);
		Assert.Same(a, get(bullet));
		// boom was not handed to Levels, so the pool returns null for it.
		Assert.Null(get(boom));
	}

	[Fact]
	public void Props() {
		GameObject[] props = {boom, bullet, reward};
		Levels(null, props);
		Play();
		// The first ten RandomProps each spawn a Boom at their own position. Once curLevelID is 5,
		// rewards and bullets appear as well. Every RandomProps spawns exactly one prop, 40 in
		// all.
		for(int i = 0; i < 40; i ++) {
			if(i == 10) {
				Engine.Step(.02f);
				Assert.Equal(10, Tagged("Boom"));
				Assert.Equal(Vector3.up, GameObject.FindGameObjectWithTag("Boom").transform.position);
				Assert.Equal(0, Tagged("Reward") + Tagged("NpcBulletTag"));
				UIManager.curLevelID = 5;
			}
			GameObject g = new GameObject("R");
			g.transform.position = Vector3.up;
			g.AddComponent<RandomProps>().propObj = props;
		}
		Engine.Step(.02f);
		Assert.True(Tagged("Reward") > 0 && Tagged("NpcBulletTag") > 0);
		Assert.Equal(40, Tagged("Boom") + Tagged("Reward") + Tagged("NpcBulletTag"));
	}

	[Fact]
	public void Explosion() {
		AudioSource s = NGUITools.PlaySound(new AudioClip());
		GameObject e = Prefab("E", typeof(ParticleEmitter));
		e.tag = "E";
		e.particleEmitter.maxEnergy = 1;
		ExploControl x = null;
		// Only the second controller, made with music on, plays its clip on the source PlaySound
		// returned and has ambient emitters. Its E clone appears between 0.47 s and 0.57 s, raised
		// 2 units to (1, 3, 1), and its Boom between 0.57 s and 1.27 s. The controller is still
		// alive at 1.92 s and gone by 2.12 s.
		foreach(bool music in new[]{false, true}) {
			UIManager.playMusic = music;
			x = new GameObject("X").AddComponent<ExploControl>();
			x.exploClip = new AudioClip();
			x.ambientEmitters = music ? new[]{new ExplosionPart{gameObject = e, delay = .5f, yOffset = 2}, new ExplosionPart{gameObject = boom, delay = 1.2f}} : new ExplosionPart[0];
			x.transform.position = Vector3.one;
			Engine.Step(.02f);
			Assert.Equal(music, s.clip == x.exploClip);
		}
		Engine.Run(.45f);
		Assert.Equal(0, Tagged("E"));
		Engine.Run(.1f);
		Assert.Equal(new Vector3(1, 3, 1), GameObject.FindGameObjectWithTag("E").transform.position);
		Assert.Equal(0, Tagged("Boom"));
		Engine.Run(.7f);
		Assert.Equal(1, Tagged("Boom"));
		Engine.Run(.65f);
		Assert.True(x);
		Engine.Run(.2f);
		Assert.False(x);
	}

	[Fact]
	public void Sprite() {
		GameObject go = new GameObject("S");
		// The object stays inactive until the atlas and sprite name are set, so the mesh is built
		// from complete data on activation.
		go.active = false;
		MySprite m = go.AddComponent<MySprite>();
		go.AddComponent<MeshFilter>();
		go.AddComponent<Renderer>().sharedMaterial = new Material{mainTexture = new Texture2D(200, 100)};
		m.atlas = new GameObject("A").AddComponent<UIAtlas>();
		m.atlas.sprites = new[]{new UIAtlas.Sprite{name = "s", inner = new Rect(.25f, 0, .5f, .25f)}};
		m.spriteName = "s";
		go.active = true;
		Engine.Step(.02f);
		Mesh mesh = go.GetComponent<MeshFilter>().mesh;
		// The quad uses two triangles. Its uv[1] is the inner rect's far corner: (0.25 + 0.5, 0 +
		// 0.25) = (0.75, 0.25). On a 200×100 texture that rect is 100×25 pixels, matching the 3.6
		// to 0.9 (4:1) scale. The component removes itself afterwards.
		Assert.Equal(new Vector3(1, 0, -1), mesh.vertices[3]);
		Assert.Equal(new[]{0, 1, 2, 1, 3, 2}, mesh.triangles);
		Assert.Equal(new Vector2(.75f, .25f), mesh.uv[1]);
		Assert.Equal(3.6f, go.transform.localScale.x, 4);
		Assert.Equal(.9f, go.transform.localScale.z);
		Assert.False(go.GetComponent<MySprite>());
	}

	[Fact]
	public void Guns() {
		Levels(null, bullet);
		Play();
		Flower f = new GameObject("F").AddComponent<Flower>();
		f.bullet = bullet;
		f.intervalTime = .5f;
		f.transform.position = Vector3.one;
		f.transform.rotation = Quaternion.Euler(0, 90, 0);
		// A lone Flower fires every 0.5 s from its own position and rotation, so two bullets
		// appear in 1.1 s. Disabling it for a second, and then pausing the game, adds no more.
		Engine.Run(1.1f);
		Assert.Equal(2, Tagged("NpcBulletTag"));
		Transform b = GameObject.FindGameObjectWithTag("NpcBulletTag").transform;
		Assert.Equal(Vector3.one, b.position);
		Assert.Equal(90, b.eulerAngles.y, 3);
		f.enabled = false;
		Engine.Run(1);
		f.enabled = true;
		manager.uiState = S.GamePause;
		Engine.Run(1);
		Assert.Equal(2, Tagged("NpcBulletTag"));
	}
}
