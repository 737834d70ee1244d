/*
 * Turns a melee weapon trail's emission on and off, and plays the sound named "111" when the trail
 * starts.
 */
using UnityEngine;

public class Effect : MonoBehaviour {
	public MeleeWeaponTrail mwt;
	void Start () {
	
	}

	public void TrailStart(){
		mwt.Emit = true;
		Sound._instance.PlayEffect("111");
	}

	public void TrailEnd(){
		mwt.Emit = false;
	}

	void Update () {
	
	}
}
