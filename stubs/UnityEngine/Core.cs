// Plain stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform). The frame loop and the work behind these members live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public class Object {
	string objName = "";
	internal bool destroyed;

	public virtual string name { get { return objName; } set { objName = value; } }

	// A destroyed object counts as null, as in the engine.
	static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
	public static implicit operator bool(Object o) { return Alive(o); }
	public static bool operator ==(Object a, Object b) {
		bool an = !Alive(a), bn = !Alive(b);
		if (an || bn) return an && bn;
		return ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public override bool Equals(object o) { return ReferenceEquals(this, o); }
	public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
	/// <summary>
	/// Gives only the name, unlike Unity, whose ToString also adds the object's type in parentheses
	/// after the name.
	/// </summary>
	public override string ToString() { return name; }
	internal Object Copy() { return (Object)MemberwiseClone(); }

	public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		return Engine.Clone(original, position, rotation);
	}
	public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
	public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
		return (T)Engine.Clone(original, position, rotation);
	}

	// Takes effect at the end of the frame, or after t seconds of scaled time.
	public static void Destroy(Object obj) { Destroy(obj, 0f); }
	public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }

	public static void DontDestroyOnLoad(Object target) {
		GameObject g = target as GameObject;
		if (g is null && target is Component c) g = c.go;
		if (g) g.Root.keep = true;
	}
}

public sealed class GameObject : Object {
	internal readonly List<Component> comps = new List<Component>();
	internal bool self = true, prefab, keep;
	readonly Transform t;
	/// <summary>
	/// Any string can be set as a tag in this stub, unlike Unity, which throws when a tag that is
	/// not defined in the project is set.
	/// </summary>
	public string tag = "Untagged";
	public int layer;

	public GameObject() : this("New Game Object") { }
	public GameObject(string name) {
		this.name = name;
		t = new Transform();
		t.go = this;
		comps.Add(t);
		Engine.objects.Add(this);
	}

	public Transform transform { get { return t; } }

	// The object's own flag; it runs only while it and all its parents are active.
	public bool active {
		get { return self; }
		set { if (self != value) { self = value; Engine.Refresh(this); } }
	}
	public void SetActiveRecursively(bool state) {
		foreach (GameObject g in Subtree()) g.self = state;
		Engine.Refresh(this);
	}

	internal bool activeInHierarchy { get { return self && (t.par is null || t.par.go.activeInHierarchy); } }
	internal GameObject Root { get { Transform r = t; while (!(r.par is null)) r = r.par; return r.go; } }
	internal bool IsPrefab { get { return Root.prefab; } }
	internal bool Live { get { return !destroyed && activeInHierarchy && !IsPrefab; } }
	internal List<GameObject> Subtree() {
		List<GameObject> list = new List<GameObject>();
		Collect(t, list);
		return list;
	}
	static void Collect(Transform x, List<GameObject> list) {
		list.Add(x.go);
		foreach (Transform c in x.children) Collect(c, list);
	}

	public T GetComponent<T>() where T : Component {
		foreach (Component c in comps) if (c is T x) return x;
		return null;
	}
	public T AddComponent<T>() where T : Component {
		T c = (T)Activator.CreateInstance(typeof(T), true);
		c.go = this;
		comps.Add(c);
		Engine.Refresh(c);
		return c;
	}
	public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

	public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver) Engine.NoReceiver(methodName);
	}
	// The object itself, then each parent.
	public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		bool any = false;
		for (Transform x = t; !(x is null); x = x.par) any |= Engine.Send(x.go, methodName, value);
		if (!any && options == SendMessageOptions.RequireReceiver) Engine.NoReceiver(methodName);
	}

	/// <summary>
	/// A tag that is not defined gives null here and an empty array in the next method, unlike
	/// Unity, which throws for an undefined tag.
	/// </summary>
	public static GameObject FindGameObjectWithTag(string tag) {
		foreach (GameObject g in Engine.objects) if (g.tag == tag && g.Live) return g;
		return null;
	}
	public static GameObject[] FindGameObjectsWithTag(string tag) {
		return Engine.objects.FindAll(g => g.tag == tag && g.Live).ToArray();
	}
}

public class Component : Object {
	internal GameObject go;
	internal bool awoken, live, started;

	public GameObject gameObject { get { return go; } }
	public Transform transform { get { return go.transform; } }
	public string tag { get { return go.tag; } set { go.tag = value; } }
	public override string name { get { return go.name; } set { go.name = value; } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public Animation animation { get { return GetComponent<Animation>(); } }
	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

	public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
	public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		go.SendMessage(methodName, value, options);
	}
	public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
		go.SendMessageUpwards(methodName, value, options);
	}
}

public class Behaviour : Component {
	internal bool on = true;
	// A disabled script gets no Start, Update or LateUpdate, but still receives messages.
	public bool enabled {
		get { return on; }
		set { if (on != value) { on = value; if (!(go is null)) Engine.Refresh(this); } }
	}
}

public class MonoBehaviour : Behaviour {
	// Runs at once up to its first yield, then once per frame after Update.
	public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	// Calls the method of that name after time seconds of scaled time.
	public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
	public static void print(object message) { Console.WriteLine(message); }
}

public sealed class Transform : Component, IEnumerable {
	internal Transform par;
	internal readonly List<Transform> children = new List<Transform>();
	internal Vector3 lp, ls = Vector3.one;
	internal Quaternion lr = Quaternion.identity;

	internal Transform() { }

	// Setting it keeps the world position, rotation and (axis by axis) scale.
	public Transform parent {
		get { return par; }
		set {
			Transform p = value ? value : null;
			if (ReferenceEquals(p, par)) return;
			for (Transform x = p; !(x is null); x = x.par) if (x == this) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (!(par is null)) par.children.Remove(this);
			par = p;
			if (!(p is null)) p.children.Add(this);
			position = pos;
			rotation = rot;
			Vector3 ps = p is null ? Vector3.one : p.lossyScale;
			if (ps.x != 0 && ps.y != 0 && ps.z != 0) ls = Vector3.Divide(scale, ps);
			Engine.Refresh(go);
		}
	}

	public Vector3 localPosition { get { return lp; } set { lp = value; } }
	public Quaternion localRotation { get { return lr; } set { lr = value; } }
	public Vector3 localScale { get { return ls; } set { ls = value; } }
	internal Vector3 lossyScale { get { return par is null ? ls : Vector3.Scale(par.lossyScale, ls); } }

	public Vector3 position {
		get { return par is null ? lp : par.position + par.rotation * Vector3.Scale(par.lossyScale, lp); }
		set { lp = par is null ? value : Vector3.Divide(Quaternion.Inverse(par.rotation) * (value - par.position), par.lossyScale); }
	}
	public Quaternion rotation {
		get { return par is null ? lr : par.rotation * lr; }
		set { lr = par is null ? value : Quaternion.Inverse(par.rotation) * value; }
	}
	public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

	public Vector3 right { get { return rotation * Vector3.right; } }
	public Vector3 up { get { return rotation * Vector3.up; } }
	public Vector3 forward { get { return rotation * Vector3.forward; } }

	public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
	public void Translate(Vector3 translation, Space relativeTo) {
		position += relativeTo == Space.World ? translation : rotation * translation;
	}
	public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
	public void Rotate(Vector3 eulerAngles, Space relativeTo) { Turn(Quaternion.Euler(eulerAngles), relativeTo); }
	public void Rotate(Vector3 axis, float angle, Space relativeTo) { Turn(Quaternion.AngleAxis(angle, axis), relativeTo); }
	void Turn(Quaternion q, Space relativeTo) {
		if (relativeTo == Space.Self) lr = lr * q;
		else rotation = q * rotation;
	}

	// A direct child by name, or null.
	public Transform Find(string name) {
		// Only a direct child's exact name matches in this stub, unlike Unity, where a name with
		// slashes is read as a path down through the children.
		foreach (Transform c in children) if (c.go.name == name) return c;
		return null;
	}
	public Transform FindChild(string name) { return Find(name); }
	public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
}
}
