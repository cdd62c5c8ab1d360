/*
 * Copies the frame unchanged, then draws a grid mesh over it with a material given the source
 * image, an aspect value and one drop vector.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RainDrops : ImageEffectBase {
	public Mesh gridMesh;
	
	public float aspect=1f;
	
	public Vector4 drop1;
	
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		Graphics.Blit(source, destination);

		// Drawing goes to destination so the mesh lands on top of the copied frame.
		RenderTexture.active = destination;

		
		material.SetPass(0);
		
		material.SetTexture("_MainTex", source);
		material.SetFloat("_aspect", aspect);
		material.SetVector("_drop1", drop1);
		
		GL.PushMatrix();
		GL.LoadOrtho ();
		Graphics.DrawMeshNow(gridMesh, Camera.current.transform.position, Camera.current.transform.rotation);
		GL.PopMatrix ();
	}
}
