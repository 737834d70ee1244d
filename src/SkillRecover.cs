/*
 * Recover-skill data: the empty constructor lets the JSON mapper build it, and Addition derives
 * the amount from the player's total HP.
 */
using UnityEngine;

public class SkillRecover : SkillBase {

    public double addition;
    public SkillRecover() { }

    public SkillRecover(int id, string name, int level, int cost, int freezeTime, SkillType skillType, double addition) {
        this.id = id;
        this.name = name;
        this.level = level;
        this.skillType = skillType;
        this.cost = cost;
        this.addition = addition;
        this.freezeTime = freezeTime;
    }

    public int Addition {
        get {
            // Gives 5% of total HP per id step, e.g. totalHP 1000 and id 2 give 1000 × 0.1 = 100.
            return (int)(PlayerInfo._instance.totalHP * (0.05f * id));
        }
    }

}
