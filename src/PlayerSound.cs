/*
 * Plays player sounds one-shot through this object's AudioSource, chosen by small integer codes.
 * Skill sounds are passed by name to the shared Sound player.
 */
using UnityEngine;

public class PlayerSound : MonoBehaviour {
	public static PlayerSound _instance;
	private AudioSource audio;
	public AudioClip level;
	public AudioClip hurt;
	public AudioClip die;
	public AudioClip normalAttack;
	public AudioClip power;
	public AudioClip hit;

	void Awake()
	{
		_instance = this;
	}
	void Start () {
		// The source is fetched in Start, so calls made before Start have no AudioSource to play
		// through.
		audio = GetComponent<AudioSource>();
	}

	//升级
	public void UpLevel(){
		audio.PlayOneShot(level);
	}
	//受伤音效
	public void Damage() {
		audio.PlayOneShot(hurt);
	}
	//死亡音效
	public void Die() {
		audio.PlayOneShot(die);
	}
	//普通攻击音效
	public void NormalAttackSound(int i){
		// 0, 1 and 2 select the three attack clips; any other value plays nothing.
		switch(i)
		{
		case 0:
			audio.PlayOneShot(normalAttack);
			break;
		case 1:
			audio.PlayOneShot(power);
			break;
		case 2:
			audio.PlayOneShot(hit);
			break;
		}
	}
	//技能音效
	public void SkillSound(int i){
		switch(i)
		{
		case 0:
			Sound._instance.PlayEffect("Skill3");
			break;
		case 1:
			Sound._instance.PlayEffect("Skill4");
			break;
		}
	}
}
