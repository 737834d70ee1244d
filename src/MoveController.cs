/*
 * The only hook, OnEnable, is empty, so enabling this component has no effect.
 */
using UnityEngine;

public class MoveController : MonoBehaviour {

	void OnEnable(){

	}
}
