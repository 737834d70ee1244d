/*
 * Starts the battle background track through the shared Sound instance when the scene begins.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour { //背景音樂撥放

	void Start () {
		Sound._instance.PlayBG("battle");
	}
	

	void Update () {
	
	}
}
