/*
 * Drives the player each frame: keyboard and joystick movement, a click combo of up to three hits,
 * three skills with MP cost and cooldown, NPC dialogue on click, and passive HP/MP regeneration.
 * Keyboard movement passes through an IDLE/MOVE state machine, while the joystick moves the
 * transform directly. Attacks and skills start only when Animator layer 1 is in its Empty state.
 * Skill cost and cooldown come from SkillLoadData indices 0, 1 and 2, and HP/MP changes are pushed
 * to the LeftTop bars.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
	public static PlayerControl _instance;
	float x;              //轴向角度
	float z;              //纵向角度
	PlayerState playerState;
	Rigidbody body;
	public Animator anim;
	public float speed = 2;
	/// <summary>
	/// The latest combo hit requested by clicks, from 1 to 3; NormalAttack reads it to decide
	/// whether to chain.
	/// </summary>
	public int clickCount;
	public Transform effectPos;
	public Transform effectPos1;
	public Transform effectPos2;
	public GameObject[] normalEffects;
	private AnimatorStateInfo animInfo;
	public GameObject skillEffect;
	public GameObject skillEffect1;
	public GameObject skillEffect2;
	public GameObject sphere;
	public Transform pos;
	public EasyJoystick joystick;	
	public UISprite[] skillImage;
	/// <summary>
	/// Seconds left until the next regeneration tick.
	/// </summary>
	private float timer = 2f;
	/// <summary>
	/// True while skill 1's cooldown overlay is draining; isFraze2 and isFraze3 do the same for
	/// skills 2 and 3.
	/// </summary>
	private bool isFraze1 = false;
	private bool isFraze2 = false;
	private bool isFraze3 = false;

	void Awake()
	{
		_instance = this;
	}

	void Start () {
		body = GetComponent<Rigidbody> ();
		anim = GetComponent<Animator> ();
		// The object tagged NormalAttack must exist, or this line throws when it calls
		// GetComponent on null.
		GameObject.FindGameObjectWithTag ("NormalAttack").GetComponent<UIButton> ().onClick.Add (new EventDelegate (NormalAttackButton));
	}

	void Update () {
		// Only keyboard input goes through this state machine; while in MOVE, NormalAttackButton
		// ignores clicks.
		switch (playerState)
		{
		case PlayerState.IDLE:
			Idle ();
			break;
		case PlayerState.MOVE:
			Move ();
			break;
		}
		// Move_A runs after the switch; at rest it clears the Run flag only when the keys are not moving the player.
		Move_A ();
		Dialog ();
		NormalAttack ();
		if(Input.GetKeyDown(KeyCode.M))
		{
			PlayerInfo._instance.TakeDamage(10);
		}
		if(isFraze1)
		{
			// Drains the overlay at 1/freezeTime per second; e.g. freezeTime 5 takes the fill from
			// 1 to below 0.05 in about 4.75 s, when the cooldown ends and the fill snaps to 0.
			skillImage[0].fillAmount -= 1.0f/SkillLoadData._instance.GetData(0).freezeTime * Time.deltaTime;
			
			if(skillImage[0].fillAmount < 0.05)
			{
				isFraze1 = false;
				skillImage[0].fillAmount = 0;
			}
			
		}
		if(isFraze2)
		{
			skillImage[1].fillAmount -= 1.0f/SkillLoadData._instance.GetData(1).freezeTime * Time.deltaTime;
			
			if(skillImage[1].fillAmount < 0.05)
			{
				isFraze2 = false;
				skillImage[1].fillAmount = 0;
			}
			
		}
		if(isFraze3)
		{
			skillImage[2].fillAmount -= 1.0f/SkillLoadData._instance.GetData(2).freezeTime * Time.deltaTime;
			
			if(skillImage[2].fillAmount < 0.05)
			{
				isFraze3 = false;
				skillImage[2].fillAmount = 0;
			}
			
		}

		// Every 2 seconds adds 2 HP and 3 MP, caps both at their totals, then refreshes both bars.
		timer -=Time.deltaTime;
		if(timer <= 0)
		{
			PlayerInfo._instance.currentHP += 2;
			PlayerInfo._instance.currentMP += 3;
			if(PlayerInfo._instance.currentHP >= PlayerInfo._instance.totalHP)
			{
				PlayerInfo._instance.currentHP = PlayerInfo._instance.totalHP;
			}
			if(PlayerInfo._instance.currentMP >=PlayerInfo._instance.totalMP)
			{
				PlayerInfo._instance.currentMP = PlayerInfo._instance.totalMP;
			}

			LeftTop._instance.SetMPSlider(PlayerInfo._instance.currentMP,PlayerInfo._instance.totalMP);//更新蓝条
			LeftTop._instance.SetHPSlider(PlayerInfo._instance.currentHP,PlayerInfo._instance.totalHP);//更新血条

			timer = 2f;
		}

	}
	
	//获取输入
	void CheckInput()
	{
		x = Input.GetAxis ("Horizontal");
		z = Input.GetAxis ("Vertical");
	}
	
	/*
	 * 待机状态 切换到 运动状态  
	 */
	void Idle()
	{
		CheckInput ();
		if ((x != 0) || (z != 0)) 
		{
			// Any nonzero axis switches to MOVE, so the next frame's Move does the walking.
			playerState = PlayerState.MOVE;
			anim.SetBool("Run",true);
		}
	}
	
	//移动
	void Move()
	{
		//获取输入
		CheckInput ();
		if ((x != 0) || (z != 0)) {
			transform.forward = new Vector3 (x, 0, z);	
			// Moves through the Rigidbody so physics collisions apply; the step scales with speed
			// and with the axis magnitude.
			body.MovePosition(transform.position + new Vector3(x,0,z) * Time.deltaTime * speed);
		}else
		{
			playerState = PlayerState.IDLE;

			anim.SetBool("Run",false);
		}
	}
	
	void Move_A()
	{
		Vector2 vec = joystick.JoystickAxis;
		if ((vec.x != 0) || (vec.y != 0)) {
			transform.forward = new Vector3 (vec.x, 0, vec.y);		//面向当前移动方向
			// Unlike Move, this writes the transform directly and bypasses the Rigidbody.
			transform.position += new Vector3 (vec.x, 0, vec.y) * Time.deltaTime * speed;//移动
			
			anim.SetBool("Run",true);
		}else if (playerState != PlayerState.MOVE)
		{
			anim.SetBool("Run",false);
		}
	}


	//普通攻击点击
	public void NormalAttackButton()
	{
		//判断目前的状态是否运动状态  如果主角没有停下来  发射技能无效
		if(playerState == PlayerState.MOVE)
			return;
		//state 动画机状态机 layerIndex 0 身体 1精灵
		
		AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(1);
		// From Empty the first hit starts at once. A click during the first or second hit only
		// raises clickCount, and NormalAttack acts on it.
		if(info.IsName("Empty"))
		{
			//当前的攻击是空  从零开始
			anim.SetInteger("NormalAttack",1);
			clickCount = 1;
		}else if(info.IsName("Attack"))
		{
			//如果当前是第一下攻击 那等下切换到第二下攻击
			clickCount = 2;
		}else if(info.IsName("Attack1"))
		{
			//如果当前是第二下攻击 那等下切换到第三下攻击
			clickCount = 3;
		}
	}
	//修改Animator参数 实现动画切换
	public void NormalAttack()
	{
		// Called every frame. Once layer 1 leaves Empty, the parameter is reset to 0 so a hit
		// plays once, then set back to 1 only if a click asked for the next hit; e.g. a click
		// during Attack sets clickCount to 2, which keeps the parameter at 1 while Attack plays.
		AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(1);
		
		
		if(!info.IsName("Empty"))
		{
			anim.SetInteger("NormalAttack",0);
		}
		if(info.IsName("Attack") && clickCount == 2)
		{
			anim.SetInteger("NormalAttack",1);
		}
		if(info.IsName("Attack1") && clickCount == 3)
		{
			anim.SetInteger("NormalAttack",1);
		}
		
		
	}
	//特效播放
	public void Attack(int i)
	{
		// Cases 1 and 2 spawn effects that stay; case 3 spawns the sphere and destroys it after
		// half a second. Any other value does nothing.
		switch(i)
		{
		case 1:
			Instantiate(skillEffect,effectPos.position,Quaternion.identity);
			break;
		case 2:
			Instantiate(skillEffect1,effectPos1.position,effectPos1.rotation);
			break;
		case 3:
			GameObject effect = Instantiate(sphere,pos.position,Quaternion.identity);
			Destroy(effect,0.5f);
			break;
		}
	}
	//技能1
	public void Skill1()
	{
		animInfo = anim.GetCurrentAnimatorStateInfo(1);
		// A skill is refused without feedback while any attack or skill animation is active on
		// layer 1.
		if(!animInfo.IsName("Empty"))
			return;
		
		if(!isFraze1)
		{
			
			// The check is strict: with a cost of 20, a player holding exactly 20 MP cannot cast.
			if(PlayerInfo._instance.currentMP > SkillLoadData._instance.GetData(0).cost)
			{
				
				PlayerInfo._instance.SetMP(-SkillLoadData._instance.GetData(0).cost);	
				anim.SetTrigger("Skill1");
			}else 
			{
				MPTip._instance.Show();
				skillImage[0].fillAmount = 1;
			}
			// The cooldown starts whether or not the skill fired, so a cast refused for lack of MP
			// also locks the skill.
			skillImage [0].fillAmount = 1;
			isFraze1 = true;
		}else
		{
			MPTip._instance.ShowSkill();
		}
	}
	//技能2
	public void Skill2()
	{
		animInfo = anim.GetCurrentAnimatorStateInfo(1);
		if(!animInfo.IsName("Empty"))
			return;
		if(!isFraze2)
		{
			if(PlayerInfo._instance.currentMP > SkillLoadData._instance.GetData(1).cost)
			{
				PlayerInfo._instance.SetMP(-SkillLoadData._instance.GetData(1).cost);		
				anim.SetTrigger("Skill2");
			}else {
				MPTip._instance.Show();
			}
			skillImage[1].fillAmount = 1;
			isFraze2 = true;
		}else
		{
			MPTip._instance.ShowSkill();
		}
	}
	//技能3
	public void Skill3()
	{
		animInfo = anim.GetCurrentAnimatorStateInfo(1);
		if(!animInfo.IsName("Empty"))
			return;
		if(!isFraze3)
		{
			if(PlayerInfo._instance.currentMP > SkillLoadData._instance.GetData(2).cost)
			{
				// The heal effect is parented to effectPos2 so it follows the player.
				GameObject obj = Instantiate(skillEffect2,effectPos2.position,Quaternion.identity);
				//将粒子特效设置为effectPos2的子对像
				obj.transform.SetParent(effectPos2);
				Sound._instance.PlayEffect("skill2");
				PlayerInfo._instance.SetMP(-SkillLoadData._instance.GetData(2).cost);	
				//加血
				if(PlayerInfo._instance.currentHP < PlayerInfo._instance.totalHP)
				{
					// Heals 30 HP, capped at the total; e.g. 90 of 100 becomes 100. At full HP no
					// healing is applied.
					PlayerInfo._instance.currentHP += 30;
					if(PlayerInfo._instance.currentHP >= PlayerInfo._instance.totalHP)
					{
						PlayerInfo._instance.currentHP = PlayerInfo._instance.totalHP;
					}
					//更新血条
					LeftTop._instance.SetHPSlider(PlayerInfo._instance.currentHP,PlayerInfo._instance.totalHP);
				}
			}else
			{
				MPTip._instance.Show();
			}
			skillImage[2].fillAmount = 1;
			isFraze3 = true;
		}else
		{
			MPTip._instance.ShowSkill();
			print("技能冷却");
		}
	}

	void Dialog()
	{
		// Runs every frame while the left button is held and the pointer is not over NGUI, so the
		// dialogue request repeats for as long as the button is held.
		if(Input.GetMouseButton(0) && !UICamera.isOverUI)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hitInfo;
			
			if(Physics.Raycast(ray,out hitInfo))
			{
				if(hitInfo.transform.tag == "NPC")
				{
					int temp = hitInfo.transform.GetComponent<NPCBase>().id;
					// Only NPC 2001 has dialogue: 1001 before its task is accepted and 1002 while
					// it is accepted. Other task states show nothing.
					switch(temp)
					{
					case 2001 :
						if(TaskManager._instance.GetCurrentTaskState() == TaskManager.TaskState.UNACCEPT)
						{
							DialogManager._instance.ShowDialog(1001);
							
						}else if(TaskManager._instance.GetCurrentTaskState()==TaskManager.TaskState.ACCEPT)
						{
							DialogManager._instance.ShowDialog(1002);
						}
						break;
						
					}
					
				}
			}
			
		}

	}
}
