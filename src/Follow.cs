/*
 * Makes this object trail the object tagged Player, keeping the offset between them measured at
 * Start.
 */
using UnityEngine;

public class Follow : MonoBehaviour {
	private Transform target;

	public float speed = 2f;
	public float smooth = 2f;
	private Vector3 offset;
	void Start () {
		target = GameObject.FindGameObjectWithTag ("Player").transform;
		offset = transform.position - target.position;
	}

	void LateUpdate () {
		Vector3 temp = target.position + offset;
		// Each frame closes speed × deltaTime of the remaining gap; e.g. speed 2 at 60 fps covers
		// about 3% of it, giving a smooth catch-up.
		transform.position = Vector3.Lerp (transform.position, temp, speed * Time.deltaTime);
	}
}
