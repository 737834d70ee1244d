/*
 * Applies this object's damage to each collider tagged Enemy that enters its trigger; that
 * collider must carry an EnemyHealth component.
 */
using UnityEngine;

public class EnemyTest : MonoBehaviour {
	public float damage;
	void Start () {
	
	}

	void Update () {
	
	}

	void OnTriggerEnter(Collider other){
		if(other.tag == "Enemy")
		{
			other.GetComponent<EnemyHealth>().TakeDamage(damage);
		}
	}
}
