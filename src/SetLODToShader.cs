/*
 * Maps a four-step detail setting to a shader LOD cap and applies it to two assigned shaders, once
 * on start and again whenever SetLodLevel is called.
 */
using UnityEngine;

public class SetLODToShader : MonoBehaviour {
	public enum ShaderLod {
		Fastest=0,
		Simple=10,
		Good=20,
		Fantastic=30,
	}

	public Shader shader1;
	public Shader shader2;
	public ShaderLod shaderLodLevel=ShaderLod.Fantastic;

	[HideInInspector]
	public int lod;
	
	void Start () {
		Set();
	}
	
	/// <summary>
	/// The enum values 0–30 are not the LOD numbers; for example, Good gives 300. Both shaders must
	/// be assigned, or the assignments below fail.
	/// </summary>
	private void Set () {
		switch (shaderLodLevel) {
		case ShaderLod.Fastest:
			lod=100;
			break;
		case ShaderLod.Simple:
			lod=200;
			break;
		case ShaderLod.Good:
			lod=300;
			break;
		case ShaderLod.Fantastic:
			lod=400;
			break;
		}
		shader1.maximumLOD=lod;
		shader2.maximumLOD=lod;
	}

	public void SetLodLevel (ShaderLod level) {
		shaderLodLevel=level;
		Set();
	}
}
