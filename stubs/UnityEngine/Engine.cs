// Plain stand-in for the Unity engine: the host side (Engine: frame loop, messages, Instantiate,
// Destroy, coroutines, Invoke, scene loading) and the yield types Coroutine, WaitForSeconds and
// AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

public static class Engine {
	// Set by Application.Quit; the host's loop stops on it.
	public static bool Quitting;

	internal static readonly List<GameObject> objects = new List<GameObject>();
	static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
	static readonly List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
	static readonly List<Coroutine> routines = new List<Coroutine>();
	static readonly List<Timer> invokes = new List<Timer>(), destroys = new List<Timer>();
	static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
	const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	class Timer { public Object target; public string method; public float due; }

	// Marks go's hierarchy (children added later too) as an asset: no messages, not found by tag,
	// kept by scene loads; Instantiate makes live copies of it.
	public static void Prefab(GameObject go) { go.prefab = true; Refresh(go); }

	// What loading the scene of that name builds.
	public static void Scene(string name, Action build) { scenes[name] = build; }

	// Frames of 1/60 s until that much unscaled time has passed (or the game quits).
	public static void Run(float seconds) {
		for (double passed = 0; passed < seconds - 1e-6 && !Quitting; passed += 1.0 / 60) Step(1f / 60);
	}

	public static void Reset() {
		foreach (GameObject g in objects) {
			g.destroyed = true;
			foreach (Component c in g.comps) c.destroyed = true;
		}
		objects.Clear(); scenes.Clear(); loads.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear();
		Quitting = false;
		Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
		Time.timeScale = 1;
		Time.frameCount = 0;
		RenderSettings.ambientLight = RenderSettings.defaultAmbient;
	}

	// One frame: scene loads, Start, Update, coroutines, due Invokes, LateUpdate, destroys.
	public static void Step(float seconds) {
		Time.frameCount++;
		Time.deltaTime = seconds * Time.timeScale;
		Time.time += Time.deltaTime;
		Time.realtimeSinceStartup += seconds;
		while (loads.Count > 0) {
			KeyValuePair<string, AsyncOperation> l = loads[0];
			loads.RemoveAt(0);
			Load(l.Key, l.Value);
		}
		foreach (MonoBehaviour b in Scripts())
			if (!b.started && Runs(b)) {
				b.started = true;
				if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e);
			}
		foreach (MonoBehaviour b in Scripts()) if (b.started && Runs(b)) Call(b, "Update");
		foreach (Coroutine c in routines.ToArray()) c.Tick();
		routines.RemoveAll(c => c.done);
		RunTimers(invokes, false);
		foreach (MonoBehaviour b in Scripts()) if (b.started && Runs(b)) Call(b, "LateUpdate");
		RunTimers(destroys, true);
	}

	static List<MonoBehaviour> Scripts() {
		List<MonoBehaviour> list = new List<MonoBehaviour>();
		foreach (GameObject g in objects) foreach (Component c in g.comps) if (c is MonoBehaviour m) list.Add(m);
		return list;
	}
	static bool Runs(MonoBehaviour b) { return b.live && !b.destroyed; }

	static void RunTimers(List<Timer> list, bool destroy) {
		for (;;) {
			int k = -1;
			for (int i = 0; i < list.Count; i++)
				if (list[i].due <= Time.time && (k < 0 || list[i].due < list[k].due)) k = i;
			if (k < 0) return;
			Timer x = list[k];
			list.RemoveAt(k);
			if (destroy) DestroyNow(x.target);
			else if (x.target) CallNamed((MonoBehaviour)x.target, x.method);
		}
	}

	// ---- life cycle ----

	// Runs Awake once when the component first is in an active, non-asset hierarchy, and
	// OnEnable/OnDisable as it starts or stops being active and enabled.
	internal static void Refresh(GameObject g) {
		foreach (GameObject x in g.Subtree()) foreach (Component c in x.comps.ToArray()) Refresh(c);
	}
	internal static void Refresh(Component c) {
		GameObject g = c.go;
		if (c.destroyed || g is null || g.destroyed) return;
		if (!c.awoken && g.activeInHierarchy && !g.IsPrefab) { c.awoken = true; Call(c, "Awake"); }
		bool want = c.awoken && !c.destroyed && g.activeInHierarchy && !g.IsPrefab && (!(c is Behaviour b) || b.on);
		if (want != c.live) { c.live = want; Call(c, want ? "OnEnable" : "OnDisable"); }
	}

	internal static void ScheduleDestroy(Object obj, float delay) {
		if (obj) destroys.Add(new Timer { target = obj, due = Time.time + delay });
	}

	static void DestroyNow(Object obj) {
		if (!obj) return;
		if (obj is GameObject g) {
			List<GameObject> all = g.Subtree();
			foreach (GameObject x in all) foreach (Component c in x.comps.ToArray()) Finish(c);
			Transform t = g.transform;
			if (!(t.par is null)) { t.par.children.Remove(t); t.par = null; }
			foreach (GameObject x in all) {
				x.destroyed = true;
				foreach (Component c in x.comps) c.destroyed = true;
			}
			objects.RemoveAll(x => x.destroyed);
		} else if (obj is Component c) {
			// Destroying a Transform is silently ignored here, while Unity refuses it and logs an
			// error.
			if (c is Transform) return;
			Finish(c);
			c.destroyed = true;
			c.go.comps.Remove(c);
		} else obj.destroyed = true;
	}
	static void Finish(Component c) {
		if (c.destroyed) return;
		if (c.live) { c.live = false; Call(c, "OnDisable"); }
		if (c.awoken) Call(c, "OnDestroy");
	}

	// ---- scenes ----

	internal static AsyncOperation QueueLoad(string name) {
		AsyncOperation op = new AsyncOperation();
		loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
		return op;
	}
	static void Load(string name, AsyncOperation op) {
		foreach (GameObject g in objects.ToArray())
			if (!g.destroyed && g.transform.par is null && !g.prefab && !g.keep) DestroyNow(g);
		Action build;
		if (scenes.TryGetValue(name, out build)) build();
		op.isDone = true;
	}

	// ---- coroutines and Invoke ----

	internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
		if (routine == null) throw new ArgumentNullException(nameof(routine));
		Coroutine c = new Coroutine(owner, routine);
		c.Advance();
		if (!c.done) routines.Add(c);
		return c;
	}
	internal static void AddInvoke(MonoBehaviour owner, string method, float delay) {
		invokes.Add(new Timer { target = owner, method = method, due = Time.time + delay });
	}

	// ---- messages ----

	// Methods of that name with at most one parameter on the script's type and its bases, the most
	// derived one for each signature.
	static MethodInfo[] Lookup(Type type, string name) {
		MethodInfo[] found;
		if (methods.TryGetValue((type, name), out found)) return found;
		List<MethodInfo> list = new List<MethodInfo>();
		HashSet<string> seen = new HashSet<string>();
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(Declared)) {
				if (m.Name != name || m.IsGenericMethodDefinition) continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length > 1) continue;
				if (seen.Add(ps.Length == 0 ? "" : ps[0].ParameterType.FullName)) list.Add(m);
			}
		return methods[(type, name)] = list.ToArray();
	}
	static object Invoke(MethodInfo m, object target, object[] args) {
		// DoNotWrapExceptions lets an exception from a message or coroutine leave Step as it is,
		// unlike Unity, which logs it and goes on with the frame.
		return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
	}
	// A life-cycle message: the parameterless method of that name, if the script has one.
	static object Call(Component c, string name) {
		if (!(c is MonoBehaviour)) return null;
		foreach (MethodInfo m in Lookup(c.GetType(), name))
			if (m.GetParameters().Length == 0) return Invoke(m, c, null);
		return null;
	}
	static void CallNamed(MonoBehaviour b, string name) {
		foreach (MethodInfo m in Lookup(b.GetType(), name))
			if (m.GetParameters().Length == 0) { Invoke(m, b, null); return; }
		Console.Error.WriteLine("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
	}
	// Calls the method on every script of g, enabled or not; false if none has it.
	internal static bool Send(GameObject g, string name, object value) {
		bool found = false;
		foreach (Component c in g.comps.ToArray()) {
			if (!(c is MonoBehaviour) || c.destroyed) continue;
			foreach (MethodInfo m in Lookup(c.GetType(), name)) {
				found = true;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { Invoke(m, c, null); continue; }
				Type pt = ps[0].ParameterType;
				object arg = value == null && pt.IsValueType ? Activator.CreateInstance(pt) : value;
				Invoke(m, c, new object[] { arg });
			}
		}
		return found;
	}
	internal static void NoReceiver(string name) { Console.Error.WriteLine("SendMessage " + name + " has no receiver!"); }

	// ---- Instantiate ----

	internal static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
		if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
		GameObject src = original as GameObject;
		if (src is null && original is Component oc) src = oc.go;
		if (src is null) {
			Object copy = original.Copy();
			copy.name = original.name + "(Clone)";
			return copy;
		}
		Dictionary<Object, Object> map = new Dictionary<Object, Object>();
		List<Component[]> pairs = new List<Component[]>();
		GameObject root = CopyTree(src, null, map, pairs);
		root.name = src.name + "(Clone)";
		root.transform.lp = position ?? src.transform.position;
		root.transform.lr = rotation ?? src.transform.rotation;
		foreach (Component[] p in pairs) CopyFields(p[0], p[1], map);
		Refresh(root);
		return map[original];
	}

	static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component[]> pairs) {
		GameObject d = new GameObject(src.name);
		d.tag = src.tag;
		d.layer = src.layer;
		d.self = src.self;
		Transform st = src.transform, dt = d.transform;
		map[src] = d;
		map[st] = dt;
		dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
		if (!(parent is null)) { dt.par = parent; parent.children.Add(dt); }
		foreach (Component c in src.comps) {
			if (c is Transform) continue;
			Component n = (Component)Activator.CreateInstance(c.GetType(), true);
			n.go = d;
			d.comps.Add(n);
			map[c] = n;
			pairs.Add(new Component[] { c, n });
		}
		foreach (Transform ch in st.children) CopyTree(ch.go, dt, map, pairs);
		return d;
	}

	// Scripts: their public fields; the engine's own components: all their state.
	static void CopyFields(Component s, Component d, Dictionary<Object, Object> map) {
		if (s is Behaviour sb) ((Behaviour)d).on = sb.on;
		// Only public fields of scripts are copied here, NonSerialized ones included. Unity's
		// Instantiate copies serialized fields, which also covers private fields marked
		// SerializeField and leaves NonSerialized ones out.
		bool script = s is MonoBehaviour;
		for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(Declared))
				if (!f.IsInitOnly && (f.IsPublic || !script)) f.SetValue(d, CopyValue(f.GetValue(s), map));
	}

	// Objects inside the copied hierarchy map to their copies; arrays, lists and the project's
	// [Serializable] classes are copied deeply; anything else is kept.
	static object CopyValue(object v, Dictionary<Object, Object> map) {
		if (v == null) return null;
		if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
		Type t = v.GetType();
		if (v is Array a && a.Rank == 1) {
			Array n = Array.CreateInstance(t.GetElementType(), a.Length);
			for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
			return n;
		}
		if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
			IList n = (IList)Activator.CreateInstance(t);
			foreach (object x in (IList)v) n.Add(CopyValue(x, map));
			return n;
		}
		if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System") && !(v is Delegate)) {
			object n = Activator.CreateInstance(t, true);
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(Declared))
					if (f.IsPublic && !f.IsInitOnly) f.SetValue(n, CopyValue(f.GetValue(v), map));
			return n;
		}
		return v;
	}
}

// A running coroutine; yielding it waits until it has finished.
public sealed class Coroutine {
	readonly MonoBehaviour owner;
	readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
	object wait;
	float until;
	int frame;
	internal bool done;

	internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

	internal void Tick() {
		if (done) return;
		// Only a destroyed owner ends the coroutine here, unlike Unity, which also stops a
		// script's coroutines when its GameObject is deactivated.
		if (!owner) { done = true; return; }
		if (frame != Time.frameCount && Ready()) Advance();
	}

	bool Ready() {
		if (wait is WaitForSeconds) return Time.time >= until;
		if (wait is WWW w) return w.isDone;
		if (wait is AsyncOperation a) return a.isDone;
		if (wait is Coroutine c) return c.done;
		return true;
	}

	// Runs to the next yield; a yielded IEnumerator runs nested.
	internal void Advance() {
		frame = Time.frameCount;
		try {
			while (stack.Count > 0) {
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) { stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator inner) { stack.Push(inner); continue; }
				wait = y;
				if (y is WaitForSeconds s) until = Time.time + s.seconds;
				return;
			}
		} catch {
			done = true;
			throw;
		}
		done = true;
	}
}

public sealed class WaitForSeconds {
	internal readonly float seconds;
	public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class AsyncOperation {
	internal AsyncOperation() { }
	public bool isDone { get; internal set; }
}
}
