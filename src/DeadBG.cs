/*
 * Controls a death-screen object, which is hidden at Start. It offers two ways out: load scene 3
 * with the music11 track, or refill the player's HP and MP and hand control back in place.
 */
using UnityEngine;

public class DeadBG : MonoBehaviour {

	public static DeadBG _instance;
	public GameObject deadBG;

	void Awake() {
		_instance = this;
	}

	void Start () {
		Hide();
	}

	public void Show() {
		deadBG.SetActive(true);
	}

	public void Hide() {
		deadBG.SetActive(false);
	}

	public void BackMainScene() {  //呼叫changeScene

		ChangeScene._instance.ChangedScene(3);
		Sound._instance.PlayBG("music11");
		Hide();
	}

	public void ReStart() {  //重新開始
		
		PlayerInfo._instance.currentHP = PlayerInfo._instance.totalHP;
		PlayerInfo._instance.currentMP = PlayerInfo._instance.totalMP;
		// Setting idle and re-enabling PlayerControl brings the player back without reloading the
		// scene.
		PlayerControl._instance.anim.SetBool("idle", true);
		PlayerControl._instance.enabled = true;
		Hide();
	}
}
