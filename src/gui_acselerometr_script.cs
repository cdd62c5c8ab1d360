/*
 * Smooths device acceleration by taking 10% of each new reading per frame. It sends the result to
 * shaders as _InputAccel, with x replaced by |z| − 0.5.
 */
using UnityEngine;

public class gui_acselerometr_script : MonoBehaviour {

	Vector3 acceleration;
	Vector3 toShader;
	 
	void Start () {
		acceleration = Vector3.zero;
	}
	
	void Update () {
		acceleration = Vector3.Lerp(acceleration, Input.acceleration, 0.1f);
		toShader = acceleration;
		toShader.x = Mathf.Abs(toShader.z) - 0.5f;
		Shader.SetGlobalVector("_InputAccel", toShader);
	}
}
