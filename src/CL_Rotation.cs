/*
 * Spins this object about its local X axis at 80 degrees per second, regardless of frame rate.
 */
using UnityEngine;

public class CL_Rotation : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
		transform.Rotate (Vector3.right,80 * Time.deltaTime);
	}
}
