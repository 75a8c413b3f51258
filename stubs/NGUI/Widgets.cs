// Small working replacement for the NGUI UI library: the widgets (UISprite, UILabel, UITexture),
// the sprite atlas (UIAtlas) and NGUIMath. Nothing is drawn; each widget keeps the state the
// project's screens set on it.
using UnityEngine;

public class UISprite : MonoBehaviour {
	public string spriteName;
	public float alpha = 1f;
	public float fillAmount = 1f;
	public Vector3 size; // pixel size given with the sprite; zero while unknown

	public void ChangeSprite(string name, Vector3 size) {
		spriteName = name;
		this.size = size;
	}

	// Scales the widget to its sprite's pixel size, when that size is known.
	public void MakePixelPerfect() {
		if (size.x != 0f || size.y != 0f) transform.localScale = size;
	}
}

public class UILabel : MonoBehaviour {
	public string text;
}

public class UITexture : MonoBehaviour {
	public Texture mainTexture;

	// Scales the widget to its texture's pixel size.
	public void MakePixelPerfect() {
		if (mainTexture != null) transform.localScale = new Vector3(mainTexture.width, mainTexture.height, 1f);
	}
}

public class UIAtlas : MonoBehaviour {
	[System.Serializable]
	public class Sprite {
		public string name;
		public Rect inner; // in normalised texture space
	}

	public Sprite[] sprites = new Sprite[0];

	public Sprite GetSprite(string name) {
		if (sprites == null) return null;
		foreach (Sprite sp in sprites) if (sp != null && sp.name == name) return sp;
		return null;
	}
}

public static class NGUIMath {
	// A normalised texture-space rect in pixels of a width × height texture.
	public static Rect ConvertToPixels(Rect rect, int width, int height, bool round) {
		Rect r = new Rect(rect.x * width, rect.y * height, rect.width * width, rect.height * height);
		if (round) r = new Rect(Round(r.x), Round(r.y), Round(r.width), Round(r.height));
		return r;
	}

	static float Round(float v) { return (float)System.Math.Round(v); }
}
