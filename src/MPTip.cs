/*
 * Shows the low-MP tip or the skill-cooldown tip, and a one-second coroutine then hides both tips.
 */
using UnityEngine;
using System.Collections;

public class MPTip : MonoBehaviour {
	public static MPTip _instance;
	public GameObject tip;
	public GameObject skillTip;

	public void Awake(){
		_instance = this;
	}

	void Start () {
		tip.SetActive (false);
		skillTip.SetActive (false);
	}

	public void Show(){
		tip.SetActive (true);
		StartCoroutine (KeepTime ());
	}

	public void ShowSkill(){
		skillTip.SetActive (true);
		StartCoroutine (KeepTime ());
	}

	
	/// <summary>
	/// Each call starts its own timer, and every timer hides both tips, so a tip shown just after
	/// another can vanish in under a second.
	/// </summary>
	IEnumerator KeepTime()
	{
		yield return new WaitForSeconds(1f);
		tip.SetActive (false);
		skillTip.SetActive (false);
	}
}
