/*
 * Keeps a ping-pong pair of render textures into which touches and each FootprintComponent object
 * stamp marks at the point where a ray hits this object's collider. It then renders a normal map
 * from those marks, and this object's own material samples that map as "_footprints". Every stamp
 * and the normal pass are drawn by this object's camera: the material pass is set first, and
 * OnPreRender then draws a full-target quad with it. The buffers swap after every stamp.
 */
using UnityEngine;

public class Footprints : MonoBehaviour {

	public Shader footprintsShader;
	public Texture splashTexture;
	
	/// <summary>
	/// This is the pixel size of all three textures, and doSplash also uses it in its stamp scale.
	/// </summary>
	public int footprintsTextureSize = 256;
	public float fingerSize = 1f;
	public float blurOffset =1f;
	public Vector2 wind  = new Vector2(0,1);
	public bool debug = false;
	
	RenderTexture footprintsTextureEvn;
	RenderTexture footprintsTextureOdd;
	
	RenderTexture footprintsNormalTexture;
	
	Material footprintsMaterial;
	/// <summary>
	/// Holds 0 or 1 and chooses which buffer the camera writes next and which one the material
	/// reads.
	/// </summary>
	int evnodd = 0;
	
	Camera _guiCameraAround;
	
	//for raycast
	Ray r = new Ray();
	RaycastHit hit;
	Collider thisCollider;
	Vector2 scl = Vector2.zero;
	Vector2 off = Vector2.zero;
	Vector2 vHalf = new Vector2(0.5f, 0.5f);
	
	void Start () {
		footprintsTextureEvn = new RenderTexture(footprintsTextureSize, footprintsTextureSize, 0, RenderTextureFormat.ARGB32);
		footprintsTextureEvn.wrapMode = TextureWrapMode.Clamp;
		footprintsTextureOdd = new RenderTexture(footprintsTextureSize, footprintsTextureSize, 0, RenderTextureFormat.ARGB32);
		footprintsTextureOdd.wrapMode = TextureWrapMode.Clamp;
		
		footprintsNormalTexture = new RenderTexture(footprintsTextureSize, footprintsTextureSize, 0, RenderTextureFormat.ARGB32);
		footprintsNormalTexture.wrapMode = TextureWrapMode.Clamp;
		
		// The mark buffers start white. The normal texture starts at (0.5, 0.5, 1), the usual
		// encoding of a flat normal, so no footprints show at first.
		Graphics.SetRenderTarget(footprintsTextureEvn);
		GL.Clear(false, true, Color.white);
		Graphics.SetRenderTarget(footprintsTextureOdd);
		GL.Clear(false, true, Color.white);
		
		Graphics.SetRenderTarget(footprintsNormalTexture);
		GL.Clear(false, true, new Color(0.5f,0.5f,1f));
		
		footprintsMaterial = new Material(footprintsShader);
		footprintsMaterial.SetTexture("_footprintsTexture", footprintsTextureEvn);
		camera.targetTexture = footprintsTextureOdd;
		footprintsMaterial.SetVector("_footprintsTexture_TexelSize",
			new Vector4(1f/(float)footprintsTextureSize, 1f/(float)footprintsTextureSize, 0, 0));
		
		// Needs a Renderer on this object. The texture goes into the shared material, so every
		// renderer using that material sees the same footprints.
		renderer.sharedMaterial.SetTexture("_footprints",  footprintsNormalTexture as Texture);

		//Find cameras
		GameObject cameraGui = GameObject.FindGameObjectWithTag("GUI_CameraAround");
		// Falls back to the main camera when no object carries the GUI camera tag.
		if (cameraGui) {
			_guiCameraAround = cameraGui.camera;
		}else {
			_guiCameraAround = Camera.main;
		}
		
		//raycast collider of terraine
		thisCollider = gameObject.collider;
	}

	/// <summary>
	/// After each call the material reads the buffer that was just rendered, and the camera targets
	/// the other one. Skipping a swap would make the next stamp read and write the same texture.
	/// </summary>
	void swapBuffers () {
		
		if (evnodd==0) {
			camera.targetTexture = footprintsTextureEvn;
			footprintsMaterial.SetTexture("_footprintsTexture", footprintsTextureOdd);
		}else {
			camera.targetTexture = footprintsTextureOdd;
			footprintsMaterial.SetTexture("_footprintsTexture", footprintsTextureEvn);
		}
		evnodd = 1-evnodd;
	}
	
	/// <summary>
	/// The stamp is centred on uv. With size 256, a 64-pixel texture and scale 1, scale1 is 4 and
	/// the offset is 0.5 − 4·uv. At uv 0.5 the offset is −1.5, so u = 0.5 maps to 0.5, the splash
	/// centre, and the stamp covers 64 texels. A larger scale makes a larger stamp.
	/// </summary>
	void doSplash (Vector2 uv, Texture tex, float scale) {
		footprintsMaterial.SetTexture("_Splash", tex);
		
		float scale1 = (float)footprintsTextureSize / (float)tex.width;
		scale1 /= scale;
		scl.Set(scale1, scale1);
		footprintsMaterial.SetTextureScale("_Splash", scl);
		footprintsMaterial.SetTextureOffset("_Splash", uv*-scale1 + vHalf );
		
		// Random jitter in ±blurOffset is added to wind and scaled by frame time. With wind (0,1)
		// at 60 fps, the drift is about 0.00017 per frame.
		off.Set(Random.Range(blurOffset, -blurOffset), Random.Range(blurOffset, -blurOffset));
		footprintsMaterial.SetVector("_Offset", ( wind + off )* Time.deltaTime * 0.01f);
		footprintsMaterial.SetPass(0);
		
		camera.Render();
		swapBuffers();
	}
	
	
	void Update () {
		// A smaller fingerSize gives a smaller stamp, and zero would divide by zero in doSplash,
		// so it is kept at 0.2 or above.
		fingerSize = Mathf.Max(fingerSize, 0.2f);

		// проверка только по одному пальцу
		if (Input.GetMouseButton(0)) {
			if (_guiCameraAround)
				r = _guiCameraAround.ScreenPointToRay(Input.mousePosition);
		
			if (thisCollider)
				if ( thisCollider.Raycast(r, out hit, 1000))
					doSplash(hit.textureCoord, splashTexture, fingerSize);
			
		}
		
		//check footprint components
		r.direction = Vector3.down;
		int fpr_count = FootprintComponent.footprintsTransform.Count;
		for (int i=0; i<fpr_count; i++) {
			r.origin = FootprintComponent.footprintsTransform[i].transform.position;

			if (thisCollider)
				if ( thisCollider.Raycast( r, out hit, 1000))
					doSplash(hit.textureCoord, FootprintComponent.footprintsTransform[i].printTexture, FootprintComponent.footprintsTransform[i].size);
		}
		
		// Renders pass 1 into the normal texture, then restores the previous target so the next
		// stamp still goes to a ping-pong buffer.
		footprintsMaterial.SetPass(1);
		RenderTexture targetTemp = this.camera.targetTexture;
		this.camera.targetTexture= this.footprintsNormalTexture;
		this.camera.Render ();
		this.camera.targetTexture=targetTemp;
	}
	
	/// <summary>
	/// Draws the unit quad with UVs 0–1 in ortho space, so whichever pass was last set fills the
	/// whole target.
	/// </summary>
	void OnPreRender () {
		GL.PushMatrix();
		GL.LoadOrtho ();
		GL.Begin(GL.QUADS);
			GL.TexCoord2(0, 0);
			GL.Vertex3(0, 0, 0);
			GL.TexCoord2(0, 1);
			GL.Vertex3(0, 1, 0);
			GL.TexCoord2(1, 1);
			GL.Vertex3(1, 1, 0);
			GL.TexCoord2(1, 0);
			GL.Vertex3(1, 0, 0);
		GL.End();
		GL.PopMatrix();
	}
	
	
	void OnDestroy () {
		if (camera) camera.targetTexture = null;
		if (footprintsTextureEvn) { footprintsTextureEvn.Release(); Destroy(footprintsTextureEvn); }
		if (footprintsTextureOdd) { footprintsTextureOdd.Release(); Destroy(footprintsTextureOdd); }
		if (footprintsNormalTexture) { footprintsNormalTexture.Release(); Destroy(footprintsNormalTexture); }
		if (footprintsMaterial) Destroy(footprintsMaterial);
	}
	
	void OnGUI () {
		if (debug) {
			// Shows the odd mark buffer and the normal texture at pixel size when debug is on.
			GUI.DrawTexture(new Rect(0, 0, footprintsTextureSize, footprintsTextureSize), footprintsTextureOdd, ScaleMode.ScaleToFit, false);
			GUI.DrawTexture(new Rect(footprintsTextureSize, 0, footprintsTextureSize, footprintsTextureSize), footprintsNormalTexture, ScaleMode.ScaleToFit, false);
		}
	}
}
