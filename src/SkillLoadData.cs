/*
 * Loads the skill table once and keeps it for lookups across scene loads. LoadData reads the Skill
 * text resource as a JSON array, and each element's numeric skillType decides whether it becomes a
 * SkillDamage or a SkillRecover. Each skill is stored under its id, and GetData returns null when
 * the id is unknown.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class SkillLoadData : MonoBehaviour {
    public static SkillLoadData _instance;

    public string path = "Skill";

    public Dictionary<int, SkillBase> skillDatas = new Dictionary<int, SkillBase>();

    void Awake() {
        _instance = this;
        // Keeps this object alive across scene loads, so the table is read only once.
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start () {
        LoadData();
	}

    private void LoadData() {
        // 去技能表找数据
        string jsonStr = Resources.Load(path).ToString();
        JsonData jsr = JsonMapper.ToObject(jsonStr);
        for (int i = 0; i < jsr.Count; i++) {
            // Elements whose skillType matches neither enum value are skipped.
            int type = (int)jsr[i]["skillType"];
            // The element is turned back into JSON text so the typed mapper can fill the matching
            // subclass from it.
            string rest = jsr[i].ToJson();
            if (type == (int)SkillType.DAMAGE) {
                SkillDamage damageSkill = JsonMapper.ToObject<SkillDamage>(rest);
                // Dictionary.Add throws on a repeated key, so ids must be unique across the whole
                // table.
                skillDatas.Add(damageSkill.id, damageSkill);
            } else if (type == (int)SkillType.RECOVER) {
                SkillRecover recoverSkill = JsonMapper.ToObject<SkillRecover>(rest);
                skillDatas.Add(recoverSkill.id, recoverSkill);
            }
        }
    }

    // 提供一个查询的方法
    public SkillBase GetData(int id) {
        if (skillDatas.ContainsKey(id)) {
            return skillDatas[id];
        }
        return null;
    }
}
