/*
 * Holds the player's stats, currency and task flags, and keeps the HUD in step with them. Start
 * pulls saved values through Datas and pushes them to LeftTop and ContainerBottom. Gaining
 * experience triggers level-ups, which grow HP, MP, power and defence. SetMP and SetHP announce
 * changes through events, while level-ups and damage update LeftTop directly.
 */
using UnityEngine;
using System;

public class PlayerInfo : MonoBehaviour {
	public static PlayerInfo _instance;
	public string name;
	/// <summary>
	/// Raised with (current, total) after SetMP or SetHP; not raised when there are no subscribers.
	/// </summary>
	public event Action<float,float>SetMPSlider;
	public event Action<float,float>SetHPSlider;
	public int level = 1;		//等级
	public float totalHP = 100;    	//成长后的总血量
	public float currentHP = 100;		//当前血量
	public float totalMP = 100;      //总法力值
	public float currentMP = 100;	 //当前法力值
	public float	addPower;		//装备的攻击力
	public float totalPower;	//主角总攻击力
	public float originPower = 100;	//主角初始攻击力
	public float originDefend = 10;	 //主角初始防御力
	public float addDefend;	   //装备的防御力
	public float totalDefend;	//主角总防御力
	public float fixedExp = 200;		//每次提升固定经验值
	public float currentExp;		//当前获取经验
	public float nextLevelExp;		//下一等级经验
	public bool isTask;				//是否在继续当前任务
	public bool isAchive;			//任务是否完成
	public int coin;				//当前货币
	public int gold;				//钻石数量
	public string backStory;				//播放剧情的变量
	public GameObject obg;
	private HUDText hud;
	public Transform pos;//生成位置
	public GameObject h;//预设
	private float timer = 2f;
	private Animator anim;

	void Awake()
	{
		anim = GetComponent<Animator>();
		_instance = this;
	}
	void Start () {
		Datas._instance.InitCharacter();
		// "-1" marks the story as not yet shown; it is then set to "0" so Start does not show it
		// again.
		if(backStory == "-1")
		{
			print ("显示故事背景");
			obg.SetActive(true);
			backStory = "0";
		}
        // UpdateMoney writes into BagManager's label, so the call is skipped when no BagManager
        // object is in the scene.
        if (GameObject.Find("BagManager") != null)
        {
            UpdateMoney(0);
        }
        UpdateNextLevelExp();
        name = Datas._instance.GetNickName();//昵称
		//更新UI信息
		LeftTop._instance.SetName(name);
		LeftTop._instance.SetLevel(level);//等级
		LeftTop._instance.SetAttack((int)totalPower);//攻击力
		ContainerBottom._instance.SetExpSlider(currentExp,nextLevelExp);//经验值
	}

	void Update () {
	}

	//得到角色的下一等级的经验值
	public float GetNextLevelExp()
	{
		return nextLevelExp;
	}
	//玩家等级提升
	public void UpLevel()
	{
		// Order matters: the level rises first, then UpdateNextLevelExp subtracts the old
		// threshold before computing the new one.
		level ++;
		UpdateNextLevelExp();
		UpdateTotalHPMPAndPowerDefend();
		LeftTop._instance.SetLevel(level);
		PlayerSound._instance.UpLevel();
		ContainerBottom._instance.SetExpSlider(currentExp,nextLevelExp);
	}
	//更新下一等级的经验值
	public void UpdateNextLevelExp()
	{
		if(currentExp >= nextLevelExp)
		{
			currentExp -= nextLevelExp;//升级後滿了则歸零
		}
		// E.g. level 2 with fixedExp 200 needs 2 × 200 × 0.8 = 320.
		nextLevelExp = level*fixedExp*0.8f;		
		//更新经验值 0.8是一个提高升级难度的系数
		ContainerBottom._instance.SetExpSlider(currentExp,nextLevelExp);
	}
	//更新总血量
	public void UpdateTotalHPMPAndPowerDefend()
	{
		// Each level adds 200 HP and 100 MP, refills both, and raises base power and defence by
		// 20%; e.g. base power 100 becomes 120, plus the equipment bonus.
		totalHP += 200;     	//成长后的总血量
		currentHP = totalHP;
		totalMP += 100;      //总法力值
		currentMP = totalMP;	 //当前法力值
		originPower *= 1.2f;		//角色初始攻击力值
		originDefend *= 1.2f;
		totalPower = originPower + addPower;	//总攻击力
		totalDefend = originDefend +addDefend;

		LeftTop._instance.SetAttack(totalPower);//更新总攻击力
		//更新UI
		LeftTop._instance.SetMPSlider(currentMP,totalMP);//总蓝量
		LeftTop._instance.SetHPSlider(currentHP,totalHP);//总血量
		
	}
	//更新攻击力和防御力
	public void UpdatePowerDefend(int power,int defend)
	{
		addPower += power;
		addDefend += defend;
		// Equipment bonuses accumulate, and negative values subtract an item's stats.
		totalDefend = originDefend + addDefend;
		totalPower = originPower + addPower;
		
		LeftTop._instance.SetAttack(totalPower);
	}
	//更新经验值
	public void UpdatecurrentExp(float exp)
	{
		currentExp += exp;
		// Levels up at most once per call; e.g. at level 1 with 150 of 160, gaining 30 gives level
		// 2, carries 20 over and needs 320 next.
		if(currentExp >= nextLevelExp)
		{
			UpLevel();
		}
	}
	//设置角色状态
	public void AcceptTask()
	{
		isTask = true;
		isAchive = false;
		
	}
	public void AchieveTask()
	{
		isAchive = true;
		isTask = false;
	}

	//更新MP
	public void SetMP(float mp){
		//改变当前MP
		currentMP += mp;
		// Adds without clamping to 0 or to totalMP.
		if(SetMPSlider != null){
			SetMPSlider(currentMP,totalMP);
		}

	}
	//更新HP
	public void SetHP(float hp){
		//当前血量增加
		currentHP += hp;


		if(SetHPSlider != null){
			SetHPSlider(currentHP,totalHP);
		}
	}

	//读取数据  为角色赋值
	public void InitPlayer(int level,float currentHP,float totalHP,float currentMP,float totalMP
	                       ,float addPower,float totalPower,float currentExp,float nextLevelExp,int coin,int gold,string backStory)
	{
		this.level = level;
		this.currentHP = currentHP;
		this.totalHP = totalHP;
		this.currentMP = currentMP;
		this.totalMP = totalMP;
		this.addPower = addPower;
		this.totalPower = totalPower;
		// Base power is derived rather than passed in: e.g. a total of 150 with 30 from equipment
		// gives 120. Defence values are not set here.
		originPower = totalPower - addPower;
		this.currentExp = currentExp;
		this.nextLevelExp = nextLevelExp;
		this.coin = coin;
		this.gold = gold;
		this.backStory = backStory;
	}
	//受到攻击
	public void TakeDamage(int damage)
	{
		//当前血量减少
		currentHP -= damage;
		
		DamageWarning._instance.Show();
		//判断血量少于0 
		if(currentHP <= 0)
		{
			// At zero HP, the slider is updated and PlayerControl is disabled so input stops.
			// Above zero, the HP bar is not refreshed here.
			currentHP = 0;
			//死亡播放动画  停止走路
			PlayerControl._instance.enabled = false;//停止走路
			LeftTop._instance.SetHPSlider(currentHP,totalHP);
			anim.SetTrigger("dead");
			DeadBG._instance.Show();
		}
	}

	//修改财富数量
    public void UpdateMoney(int money)
    {
        // Negative amounts spend coins, and the label shows the new total.
        coin += money;
        print(coin);
        BagManager._instance.money.text = coin + string.Empty;
    }
}
