using UnityEngine;

/// <summary>
/// Declares its own Update, which Unity calls instead of NPCBase.Update, so LookAtPlayer does not
/// run.
/// </summary>
public class NPCGril : NPCBase {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
