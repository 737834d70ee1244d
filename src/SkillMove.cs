/*
 * Moves its object along its own facing in world space at speed units per second.
 */
using UnityEngine;

public class SkillMove : MonoBehaviour { //技能移動
	
	public float speed = 3;     //技能移動速度
	void Start () {			
	}
	
	void Update () {
		transform.Translate(transform.forward * Time.deltaTime * speed, Space.World);//沿z軸向前
	}
}
