/*
 * Runs a ripple simulation on a dedicated camera using two 128-pixel ping-pong render textures.
 * Each LateUpdate stamps splashes from rain, from moving tagged objects and from touches (shader
 * pass 3), advances the simulation one step (pass 0), then renders pass 2 into a normal texture
 * published globally for the water surface. Every render draws OnPostRender's full-target quad.
 * Update keeps the water object under the followed object and sends that object's frame movement
 * to the shader. The object is deactivated while the loading-scene state is reported active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Obvobex.AGUI.FSM;
using static Obvobex.AGUI.Message.Manager;

[RequireComponent(typeof(Camera))]
public class WaterSimulation : MonoBehaviour {

	const string _strPull="_pull";
	const string _strForcefactor="_forcefactor";
	const string _strVelfactor="_velfactor";
	const string _strGmc="_gmc";
	const string _strSplash="_Splash";
	const string _str_waterSimulationTexture="_waterSimulationTexture";
	
	//на водной поверхноси выводим результат симуляции воды
	const string _str_waterNormalTexture = "_waterNormalTexture";
	const string _str_waterNormalTexture_TexelSize = "_waterNormalTexture_TexelSize";
	const string _str_view = "_view";
	
	
	
	#region PARAMS
	public Texture splashTexture;
	public GameObject waterObject;
	Collider waterObjectCollider;
	
	public string splashObjectTag = "Splash_Object";
	public string cameraTag = "GUI_CameraAround";
	public string folowObjectTag = "Player";
	GameObject folowObject;
	Vector3 folowObjectPrevPos;
	
	public bool rain;
	public float rainDensity=0.8f;
	public float rainDropSize=1;
	
	GameObject viewCamera;
	
	List<Transform> splashObjects;
	List<Vector3> splashObjectsPrevPos;
	
	/// <summary>
	/// Sets the resolution of all three textures. It also enters the splash scale and divides the
	/// anti-ripple jitter.
	/// </summary>
	int size = 128;
	public float pull = 0.2f;
	public float forcefactor = 0.3f;
	public float velfactor = 0.2f;
	/// <summary>
	/// Multiplies the followed object's frame movement before it is sent as _gmc.
	/// </summary>
	public float some = 2.4f;
	/// <summary>
	/// Jitter range used while the followed object is still. It is divided by size, so 0.08 becomes
	/// about 0.000625 in UV.
	/// </summary>
	public float antiRipples = 0.08f;
	/// <summary>
	/// The camera stays disabled for this many frames after Awake and is then enabled by
	/// StartCameraRoutine.
	/// </summary>
	public int skipFramesForEnable = 10;
	#endregion
	
	
	
	#region SYSTEM_INTERNAL
	RenderTexture waterSimulationTextureEvn;
	RenderTexture waterSimulationTextureOdd;
	
	//на водной поверхноси выводим результат симуляции воды
	RenderTexture waterNormalTexture;
	
	
	/// <summary>
	/// Both this material and thisCamera must be set in the inspector; nothing here creates them.
	/// </summary>
	public Material waterSimulationMaterial;
	int evnodd = 0;
	
	public Camera thisCamera;
	
	public Camera _guiCameraAround;
	
	Vector2 off;

	Ray ray;
	RaycastHit hit;
	
	Vector3 blurOff;
	float _nextUpdateTime;
	#endregion
	
	
	void Awake() {
		StartCoroutine(StartCameraRoutine());
		// The callback sets the object inactive when it receives true for LoadingScene and active
		// again when it receives false.
		FSMCore.RegisterForStateChange(this,  new AllInOne<bool>(delegate(bool obj0) {
			if(this!=null && gameObject!= null)
				gameObject.SetActive(!obj0);
		}), new FSMStates[]{FSM2VisualStudio.LOADING.LoadingScene});
	}
	
	IEnumerator StartCameraRoutine () {
		thisCamera.enabled = false;
		
		for(int i=0; i<skipFramesForEnable;i++) {
			yield return 0;
		}
	
		thisCamera.enabled = true;
	}
	
	void InitObjects () {
		GameObject cameraGui = GameObject.FindGameObjectWithTag("GUI_CameraAround");
		if (cameraGui)
			_guiCameraAround = cameraGui.camera;
		
		
		waterSimulationTextureEvn = new RenderTexture(size, size, 0, RenderTextureFormat.ARGB32);
		waterSimulationTextureEvn.wrapMode = TextureWrapMode.Clamp;
		waterSimulationTextureOdd = new RenderTexture(size, size, 0, RenderTextureFormat.ARGB32);
		waterSimulationTextureOdd.wrapMode = TextureWrapMode.Clamp;
		
		waterNormalTexture = new RenderTexture(size, size, 0, RenderTextureFormat.ARGB32);
		waterNormalTexture.wrapMode = TextureWrapMode.Clamp;
		
		Shader.SetGlobalTexture(_str_waterNormalTexture, waterNormalTexture);
		Shader.SetGlobalVector(_str_waterNormalTexture_TexelSize, new Vector4(1f/(float)size, 1f/(float)size, 0, 0));
		
		
		// With a culling mask of 0 the camera draws no scene objects, only the quad from
		// OnPostRender.
		thisCamera.cullingMask = 0;
		thisCamera.enabled = false;
		thisCamera.backgroundColor = Color.grey;
		thisCamera.depth = -100;
		
		RenderTexture prevActive = RenderTexture.active;
		thisCamera.targetTexture = waterSimulationTextureEvn;
		RenderTexture.active = waterSimulationTextureEvn;
		GL.Clear(false, true, Color.black);
		thisCamera.targetTexture = waterSimulationTextureOdd;
		RenderTexture.active = waterSimulationTextureOdd;
		GL.Clear(false, true, Color.black);
		thisCamera.targetTexture = waterNormalTexture;
		RenderTexture.active = waterNormalTexture;
		GL.Clear(false, true, Color.black);
		RenderTexture.active = prevActive;
		
		
		// Tagged objects are collected only here, and later ones must be added through AddSplash.
		// splashObjects and splashObjectsPrevPos are parallel lists that share indices.
		GameObject[] splashObjectsTransform = GameObject.FindGameObjectsWithTag(splashObjectTag);
		
		int count = splashObjectsTransform.Length;
		
		splashObjects = new List<Transform>();
		for (int i = 0; i < count; ++i)
			splashObjects.Add(splashObjectsTransform[i].transform);
		
		
		splashObjectsPrevPos = new List<Vector3>();
		for (int i = 0; i < count; ++i)
			splashObjectsPrevPos.Add(splashObjects[i].position);
		
		
		viewCamera = GameObject.FindWithTag(cameraTag) as GameObject;
		
		
		// Snaps the water under the followed object in x and z and seeds its previous position, so
		// the first movement delta is zero.
		folowObject = GameObject.FindWithTag (folowObjectTag);
		if (folowObject!= null) {
			folowObjectPrevPos = folowObject.transform.position;
			Vector3 pos = waterObject.transform.position;
			pos.x = folowObject.transform.position.x;
			pos.z = folowObject.transform.position.z;
			waterObject.transform.position = pos;
		}
		ray = new Ray();
		ray.direction = Vector3.down;
		blurOff = Vector3.zero;
		
		// Adds half a texture to the splash offset so the stamp is centred on the hit UV.
		off = new Vector2(0.5f, 0.5f);
		
		waterObjectCollider = waterObject.collider;
	}
	
	void OnDestroy () {
		if (thisCamera)
			thisCamera.targetTexture = null;
		if (waterSimulationTextureEvn)
			Destroy(waterSimulationTextureEvn);
		if (waterSimulationTextureOdd)
			Destroy(waterSimulationTextureOdd);
		if (waterNormalTexture)
			Destroy(waterNormalTexture);
	}
	
	void OnDisable () {
		if(thisCamera)
			thisCamera.DoClear();
		if(camera)
			camera.DoClear();
	}
	
	void Start () {
		InitObjects();	
	}
	
	/// <summary>
	/// Does nothing before Start has built the lists, for a null transform, or for a duplicate.
	/// Otherwise it adds to both parallel lists together.
	/// </summary>
	public void AddSplash (Transform splashObject) {
		if ((splashObjects==null)||(splashObject==null)||(splashObject.GetType()==typeof(UnityEngine.Object)))
			return;
		
		if (splashObjects.Contains(splashObject))
			return;
		
		splashObjects.Add(splashObject);
		splashObjectsPrevPos.Add(splashObject.position);
	}
	
	void swapBuffers () {
		
		if (evnodd==0) {
			thisCamera.targetTexture = waterSimulationTextureEvn;
			waterSimulationMaterial.SetTexture(_str_waterSimulationTexture, waterSimulationTextureOdd);
		}else {
			thisCamera.targetTexture = waterSimulationTextureOdd;
			waterSimulationMaterial.SetTexture(_str_waterSimulationTexture, waterSimulationTextureEvn);
		}
		
		evnodd = 1 - evnodd;
	}
	
	/// <summary>
	/// With size 128, a 32-pixel splash and scale 1.5, scale1 = 128/32/1.5 ≈ 2.67 and the offset is
	/// 0.5 − 2.67·uv. The stamp is centred on uv and about 48 texels wide.
	/// </summary>
	void doSplash (Vector2 uv, float scale) {
		waterSimulationMaterial.SetTexture(_strSplash, splashTexture);
		
		float scale1 = (float)size / (float)splashTexture.width;
		scale1 /= scale;
		waterSimulationMaterial.SetTextureScale(_strSplash, new Vector2(scale1, scale1));
		waterSimulationMaterial.SetTextureOffset(_strSplash, uv*-scale1 + off);
		waterSimulationMaterial.SetPass(3);
		
		ThisCameraRender();
		swapBuffers();
	}

	
	void Update () {
		if (thisCamera.enabled && waterObject != null && folowObject != null) {
			Vector3 pos = waterObject.transform.position;
			pos.x = folowObject.transform.position.x;
			pos.z = folowObject.transform.position.z;
			waterObject.transform.position = pos;
			// This is the previous position minus the current one. A move of +0.1 in x gives
			// (−0.1, 0, 0), which becomes −0.24 after scaling by some = 2.4. A zero delta switches
			// to small random jitter instead.
			Vector3 gmc = folowObjectPrevPos - folowObject.transform.position;
			if (gmc==Vector3.zero) {
				blurOff.x = Random.Range(-antiRipples, antiRipples);
				blurOff.z = Random.Range(-antiRipples, antiRipples);
				blurOff = blurOff / size;
			} else {
				blurOff = Vector3.zero;
			}

			waterSimulationMaterial.SetVector(_strGmc, gmc*some + blurOff);
			folowObjectPrevPos = folowObject.transform.position;
		}
	}
	
	void LateUpdate () {
		
		if (!thisCamera.enabled) {
			return;
		}

		// Rain drops one splash at a random UV with probability rainDensity per frame, so 0.8 at
		// 60 fps gives about 48 drops per second.
		if ((rain) && (Random.value<rainDensity))
			doSplash(new Vector2(Random.value, Random.value), rainDropSize);
		
		
		int count = splashObjects.Count;
		for (int i = 0; i < count; i++) {
			Transform so = splashObjects[i];
			
			// Removes destroyed objects from both lists and steps i and count back, so the element
			// that shifted into slot i is not skipped.
			if (so==null) {
				splashObjects.RemoveAt(i);
				splashObjectsPrevPos.RemoveAt(i);
				--i;
				--count;
				continue;
			}
			
			Vector3 newPos = so.position;
			// An object splashes only on frames in which it moved. The downward ray is one unit
			// long, so the object must be within one unit above the water collider, and
			// localScale.x sets the stamp size.
			if (splashObjectsPrevPos[i] != newPos) {
				ray.origin = newPos;
				if (waterObjectCollider !=null && waterObjectCollider.Raycast(ray, out hit, 1)) {
					doSplash(hit.textureCoord, splashObjects[i].localScale.x);
				}
			}
			splashObjectsPrevPos[i] = newPos;
		}
		
		// Touch splashes need the GUI camera enabled, the button held and the AIM.OFF state. Each
		// touch then stamps at scale 1.5 wherever its ray hits the water.
		if (_guiCameraAround!=null && _guiCameraAround.enabled
		 	&& Input.GetMouseButton(0) 
			&& FSMCore.GetStateCondition(FSM2VisualStudio.AIM.OFF)) {
			float scaleSp=1.5f;
			
			Ray ray;
			foreach (Touch tau in Input.touches) {
				ray = _guiCameraAround.ScreenPointToRay(tau.position);
				
				if (waterObjectCollider.Raycast(ray, out hit, 1000)) {
					doSplash(hit.textureCoord, scaleSp);
				}
			}
		}
		
		// Order matters here: after the step's swap the material reads the freshly stepped buffer,
		// and pass 2 turns that buffer into normals.
		waterSimulationMaterial.SetFloat(_strPull, pull);
		waterSimulationMaterial.SetFloat(_strForcefactor, forcefactor);
		waterSimulationMaterial.SetFloat(_strVelfactor, velfactor);
		waterSimulationMaterial.SetPass(0);
		ThisCameraRender();
		swapBuffers();
		
		if (waterObject!= null) {
			// Packs the normalized horizontal direction from the water to the view camera into x
			// and y, with z fixed at 0.5.
			Vector3 vView = viewCamera.transform.position - waterObject.transform.position; 
			vView = vView.normalized;
			vView.y = vView.z;
			vView.z = 0.5f;
			waterSimulationMaterial.SetVector(_str_view, vView);
		}
		waterSimulationMaterial.SetPass(2);
		// The target is switched to the normal texture only for this render and then restored, so
		// the next step still writes into a ping-pong buffer.
		if (thisCamera.targetTexture != null) {
			RenderTexture oldtargetTexture = thisCamera.targetTexture;
			thisCamera.targetTexture = waterNormalTexture;
			ThisCameraRender();
			thisCamera.targetTexture = oldtargetTexture;
		}
	}
	void ThisCameraRender () {
		this.thisCamera.Render ();
	}
	
	/// <summary>
	/// The quad's UVs are shifted by blurOff, which is nonzero only while the followed object is
	/// still.
	/// </summary>
	void OnPostRender () {
		if (!thisCamera.enabled) {
			return;
		}
		
		GL.PushMatrix();
		GL.LoadOrtho ();
		GL.Begin(GL.QUADS);
			GL.TexCoord2(0 + blurOff.x, 0 + blurOff.z);
			GL.Vertex3(0, 0, 0);
			
			GL.TexCoord2(0 + blurOff.x, 1 + blurOff.z);
			GL.Vertex3(0, 1, 0);
			
			GL.TexCoord2(1 + blurOff.x, 1 + blurOff.z);
			GL.Vertex3(1, 1, 0);
			
			GL.TexCoord2(1 + blurOff.x, 0 + blurOff.z);
			GL.Vertex3(1, 0, 0);
		GL.End();
		GL.PopMatrix();
	}
}
