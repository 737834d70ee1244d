/*
 * When the collider tagged Player enters this trigger, requests scene 4, then saves the character
 * data and the bag contents.
 */
using UnityEngine;

public class FuBen : MonoBehaviour {
	
	public void OnTriggerEnter(Collider other){
		if(other.tag == "Player")
		{
			print ("副本");
			ChangeScene._instance.ChangedScene(4);
			Datas._instance.SaveCharacter();
			BagManager._instance.Save();
		}
	}
}
