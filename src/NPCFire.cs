/*
 * NPC with only the face-the-player behaviour inherited from NPCBase.
 */
using UnityEngine;

public class NPCFire : NPCBase {
	
}
