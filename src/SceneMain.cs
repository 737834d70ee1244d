/*
 * When the player enters this trigger, it saves the character, loads scene 3 and switches the
 * background music.
 */
using UnityEngine;

public class SceneMain : MonoBehaviour {  //從主城進入遊戲場景

    void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			Datas._instance.SaveCharacter();
			ChangeScene._instance.ChangedScene(3);
			Sound._instance.PlayBG("bbb");
		}
	}
}
