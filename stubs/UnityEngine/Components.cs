// Plain stand-in for the Unity engine: the built-in components and assets (AudioSource, AudioClip,
// Animation, Camera, Renderer, Material, Texture, Mesh, MeshFilter, ParticleEmitter, Collider,
// RenderSettings). Nothing is drawn or heard; each keeps the state the scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine {

public class AudioSource : Behaviour {
	public AudioClip clip;
	public bool loop;
	public float volume = 1f;
	bool playing;
	// True from Play until Stop.
	public bool isPlaying { get { return playing; } }
	public void Play() { playing = true; }
	public void Stop() { playing = false; }
}

public class AudioClip : Object {
	public AudioClip() { }
}

[Serializable]
public class AnimationState {
	public string name;
	public float speed = 1f;
	public float length = 1f;
}

// One clip plays at a time, for length / speed seconds of scaled time.
public class Animation : Behaviour {
	List<AnimationState> states = new List<AnimationState>();
	string playing;
	float startTime;

	public AnimationState this[string name] {
		get {
			foreach (AnimationState s in states) if (s.name == name) return s;
			AnimationState n = new AnimationState();
			n.name = name;
			states.Add(n);
			return n;
		}
	}
	public bool Play(string animation) {
		AnimationState s = this[animation];
		playing = s.name;
		startTime = Time.time;
		return true;
	}
	public void CrossFade(string animation) { Play(animation); }
	public void CrossFade(string animation, float fadeLength) { Play(animation); }
	public void Stop() { playing = null; }
	public void Stop(string name) { if (playing == name) playing = null; }
	public bool IsPlaying(string name) {
		if (playing == null || playing != name) return false;
		AnimationState s = this[name];
		float speed = Math.Abs(s.speed);
		return speed == 0 || Time.time - startTime < s.length / speed;
	}
}

public class Camera : Behaviour {
	public float fieldOfView = 60f;

	// The first live, active, enabled camera on an object tagged MainCamera.
	public static Camera mainCamera {
		get {
			foreach (GameObject g in Engine.objects) {
				if (g.tag != "MainCamera" || !g.Live) continue;
				Camera c = g.GetComponent<Camera>();
				if (c != null && c.enabled) return c;
			}
			return null;
		}
	}

	// Pinhole projection onto the screen: x, y in pixels, z the depth along the camera's forward.
	public Vector3 WorldToScreenPoint(Vector3 position) {
		Transform t = transform;
		Vector3 p = Quaternion.Inverse(t.rotation) * (position - t.position);
		float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		return new Vector3(Screen.width / 2f + f * p.x / p.z, Screen.height / 2f + f * p.y / p.z, p.z);
	}
}

public class Renderer : Component {
	public Material sharedMaterial;
}

public class Material : Object {
	readonly Dictionary<string, float> floats = new Dictionary<string, float>();
	public Texture mainTexture;
	public Material() { }
	public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
	public float GetFloat(string propertyName) { float v; return floats.TryGetValue(propertyName, out v) ? v : 0f; }
}

public class Texture : Object {
	public int width { get; set; }
	public int height { get; set; }
}

public class Texture2D : Texture {
	public Texture2D(int width, int height) { this.width = width; this.height = height; }
}

public class Mesh : Object {
	public Vector3[] vertices;
	public Vector2[] uv;
	public Vector3[] normals;
	public int[] triangles;
	public Mesh() { }
}

public class MeshFilter : Component {
	public Mesh mesh;
}

public class ParticleEmitter : Component {
	public bool emit = true;
	public float maxEnergy;
}

public class Collider : Component {
	public bool enabled = true;
}

public class BoxCollider : Collider { }

public static class RenderSettings {
	internal static readonly Color defaultAmbient = new Color(0.2f, 0.2f, 0.2f, 1f);
	public static Color ambientLight = defaultAmbient;
}
}
