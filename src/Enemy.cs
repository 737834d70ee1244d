/*
 * Runs a three-state enemy AI that Update dispatches on every frame. The enemy starts in WONDER,
 * the enum's default first value, and roams around its spawn point. Entering this object's trigger
 * stores the player and switches to CATCH, which chases until within atkDistance. ATTACK then
 * bites every biteRate seconds. It drops back to CATCH when the player moves out of range and to
 * WONDER when the player's HP reaches zero. Leaving the trigger clears the player and resumes
 * wandering.
 */
using UnityEngine;

public class Enemy : MonoBehaviour { //敵人隨機移動

	public static Enemy _instance;

	private Station enemyStation;

	public int attack;
	public float speed = 5; //移動速度
	private float idleTimer; //閒置時間計時器
	private float idleTime = 2; //閒置時間
	public float atkDistance = 1; //攻擊距離

	private float biteTimer;  //攻擊計時器
	private float biteRate = 2; //攻擊間隔時間


	private Animator anim;

	private Transform player;

	private Vector3 targetPos;  //目標位置
	private Vector3 originPos;   //原來位置

	private enum Station {
		WONDER,  //隨機移動
		CATCH,  //靠近玩家
		ATTACK  //攻擊
	}


	void Awake() {
		_instance = this;
	}

	void Start () {
		anim = GetComponent<Animator>();
		originPos = transform.position;
		SetTargetPositionAndLook(1);
	}
	
	void Update () {
		switch (enemyStation) {
		case Station.WONDER:
			Wonder();
			break;
		case Station.CATCH:
			Catch();
			break;
		case Station.ATTACK:
			Attack();
			break;
		}
	}

	void SetTargetPositionAndLook(int num) {
		switch (num) {
		case 1:
			// Picks a point within 5 units of the spawn on each axis, so roaming stays in a 10 by
			// 10 square even after a chase.
			float destX = Random.Range(originPos.x - 5, originPos.x + 5); //移動目的地X座標
			float destZ = Random.Range(originPos.z - 5, originPos.z + 5); //移動目的地z座標
			targetPos = new Vector3(destX, transform.position.y, destZ); //目標位置
			break;
		case 2:
			targetPos = player.position;
			// Using the enemy's own height keeps LookAt turning only around the vertical axis and
			// keeps MoveTowards from changing height.
			targetPos.y = transform.position.y;
			break;
		}
		transform.LookAt(targetPos);
	}

	void Wonder() { //隨機移動
		// Exact comparison works because MoveTowards lands exactly on the target once the step
		// covers the remaining distance.
		if (transform.position != targetPos) { //尚未抵達終點
			anim.SetBool("walk", true);
			transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * speed); //向目標移動
		} else {
			anim.SetBool("walk", false);
			idleTimer += Time.deltaTime; //計時器
			if (idleTimer > idleTime) {
				idleTimer = 0;
				// idleTime is a float, so the float overload is used and the result can never
				// exceed the current value. For example, 2 can become 1.6, then 1.3, and so on
				// toward 1.
				idleTime = Random.Range(1, idleTime); //停留時間
				SetTargetPositionAndLook(1);
			}
		}
	}

	void Catch() {   //靠近
		// targetPos was set at the end of the previous call. On the first CATCH frame it still
		// holds the wander point.
		if (Vector3.Distance(transform.position, targetPos) > atkDistance)
			transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * speed);
		else {
			// Starting the timer at biteRate makes the first bite land on the next in-range ATTACK
			// frame.
			biteTimer = biteRate;         //每次攻擊時間
			enemyStation = Station.ATTACK;
		}
		SetTargetPositionAndLook(2);
	}
	void Attack() {   //攻擊
		if (PlayerInfo._instance.currentHP <= 0) {
			SetTargetPositionAndLook(1);
			enemyStation = Station.WONDER;
		} else if (Vector3.Distance(transform.position, player.position) <= atkDistance) {
			biteTimer += Time.deltaTime;
			if (biteTimer > biteRate) {
                //怪物攻擊動畫與攻擊方式
				anim.SetTrigger("Attack");
				anim.SetBool("walk", false);
				// Subtracting keeps the leftover time. For example, a timer of 2.03 becomes 0.03
				// instead of 0.
				biteTimer -= biteRate;
				PlayerInfo._instance.TakeDamage(attack); //玩家被攻擊
			}
			SetTargetPositionAndLook(2);
		} else {
            //回到原狀態
			enemyStation = Station.CATCH;
			anim.SetBool("walk", true);
		}
	}

	//進入隨機移動範圍隨機移動
	//進入偵測範圍靠近主角
	//進入攻擊範圍攻擊主角
	//範圍外：回到原來位置繼續隨機移動

	void OnTriggerEnter(Collider other) {
		if (other.tag == "Player") {
			enemyStation = Station.CATCH;
			player = other.transform;
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.tag == "Player") {
			SetTargetPositionAndLook(1);
			// Retargeting happens before player is cleared, and the wander case never reads
			// player.
			player = null;
			enemyStation = Station.WONDER;
		}
	}
}
