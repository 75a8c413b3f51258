/*
 * Builds a flat 2x2 quad in the local XZ plane, textures it with an atlas sprite and scales it to
 * the sprite's pixel aspect. In the editor it rebuilds every frame; at play time it builds once
 * and then removes itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MySprite : MonoBehaviour {
	public UIAtlas atlas;
	public string spriteName;
	void Start () {
		if(!Application.isPlaying) {
			ChangeSprite();
		} else {
			ChangeSprite();
			Destroy(this);
		}
	}
	
	void ChangeSprite() {
		UIAtlas.Sprite sp = null;
		if(atlas != null) {
			sp = atlas.GetSprite(spriteName);
		}
		if (sp != null) {
			Mesh mesh = new Mesh ();
			GetComponent <MeshFilter>().mesh = mesh;
			Vector3[] vertices = new Vector3[4];
			Vector3[] norms = new Vector3[] {
				new Vector3 (0, 1, 0),
				new Vector3 (0, 1, 0),
				new Vector3 (0, 1, 0),
				new Vector3 (0, 1, 0),
			};
			int[] tri = new int[] { 0, 1, 2, 1, 3, 2 };
			Vector2[] uvs = new Vector2[4];
			vertices [0] = new Vector3 (-1, 0, 1);
			vertices [1] = new Vector3 (1, 0, 1);
			vertices [2] = new Vector3 (-1, 0, -1);
			vertices [3] = new Vector3 (1, 0, -1);

			// UVs take the inner rect directly, while its pixel-converted copy only sets the
			// scale: a 64x32 sprite gives an x scale of 64/32*0.9 = 1.8.
			Rect r = sp.inner;
			Rect coord = NGUIMath.ConvertToPixels (r, 
				renderer.sharedMaterial.mainTexture.width, renderer.sharedMaterial.mainTexture.height, true);
			uvs[2] = new Vector2(r.x, r.y);
			uvs[3] = new Vector2(r.width + r.x, r.y);
			uvs[0] = new Vector2(r.x, r.height + r.y);
			uvs[1] = new Vector2(r.width + r.x, r.height + r.y);
			mesh.vertices = vertices;
			mesh.uv = uvs;
			mesh.normals = norms;
			mesh.triangles = tri;
			
			transform.localScale = new Vector3(coord.width / coord.height * 0.9f, 1, 0.9f);
		}
	}
	
	void Update () {
		ChangeSprite();
	}
}
