using UnityEngine;

/// <summary>
/// Component with empty methods.
/// </summary>
public class NPCDialogInfo : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
