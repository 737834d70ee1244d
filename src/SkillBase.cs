/*
 * Data classes for skills: SkillBase holds the shared fields, and SkillDamage adds a multiplier
 * and computes damage from the player's current power and level.
 */
using UnityEngine;

//技能基类
[System.Serializable]
public class SkillBase  {
	public int id;  //技能ID
	public string name; //技能名
	public int level; //技能等级
	public int cost;//每次所需MP值
	public int freezeTime; //技能冷却时间
	public SkillType skillType;//技能类型
}
public class SkillDamage : SkillBase{
	public double addition;//加成
	
	public SkillDamage(){}
	
	public SkillDamage(int id, string name, int level, int cost, int freezeTime, SkillType skillType,double addition):
	base()
	{
		this.id = id;
		this.name = name;
		this.level = level;
		this.skillType = skillType;
		this.cost = cost;
		this.addition = addition;
		this.freezeTime = freezeTime;
	}
	//技能总伤害
	
	public int Addition{
		get{
			
			// Each level past 1 adds 0.1 to the multiplier, and the result is truncated; e.g.
			// power 150, addition 1.5 and level 3 give 150 × 1.7 = 255.
			return (int)(PlayerInfo._instance.totalPower * (addition + (PlayerInfo._instance.level-1) * 0.1f));
		}
	}
}
