/*
 * Keeps the top-left panel in step with the player: name, level, attack, and the HP and MP bars
 * and numbers. It subscribes to PlayerInfo's HP and MP delegates in Start and removes them in
 * OnDisable. Update also copies the four HP and MP numbers from PlayerInfo every frame, while the
 * bar fill values change only through the delegates.
 */
using UnityEngine;

public class LeftTop : MonoBehaviour {
    public static LeftTop _instance;
    // 名字
    public UILabel name;
    // 等级
    public UILabel level;
    // 血量
    public UISlider sliderHP;
    // 蓝量
    public UISlider sliderMP;

    // 左上角的菜单里的东西
    public UILabel nick;        // 名子
    public UILabel atk;         // 攻击力
    public UILabel ttHP;        // 总血
    public UILabel currentHP;   // 当前血
    public UILabel ttMP;        // 总魔法
    public UILabel currentMP;   // 当前魔法

    void Awake() {
        _instance = this;
    }
	// Use this for initialization
	void Start () {
        // PlayerInfo._instance must already exist when Start runs, because the handlers are added
        // to it here.
        PlayerInfo._instance.SetMPSlider += SetMPSlider;
        PlayerInfo._instance.SetHPSlider += SetHPSlider;

        // 左上角菜单赋值
        ttHP.text = PlayerInfo._instance.totalHP.ToString();
        currentHP.text = PlayerInfo._instance.currentHP.ToString();
        ttMP.text = PlayerInfo._instance.totalMP.ToString();
        currentMP.text = PlayerInfo._instance.currentMP.ToString();
	}

    // Update is called once per frame
    void Update() {
        // Rewriting the labels each frame keeps the numbers current even when no delegate call
        // happens.
        ttHP.text = PlayerInfo._instance.totalHP.ToString();
        currentHP.text = PlayerInfo._instance.currentHP.ToString();
        ttMP.text = PlayerInfo._instance.totalMP.ToString();
        currentMP.text = PlayerInfo._instance.currentMP.ToString();
    }

    // 设置角色的名字 等级
    public void SetName(string name) {
        // LeftTop左上角UI上的名字
        this.name.text = name;
        // 角色昵称菜单上的名字
        nick.text = name;
    }

    public void SetLevel(int level) {
        // Appending string.Empty turns the int into its text form.
        this.level.text = level + string.Empty;
    }

    public void SetMPSlider(float currentMP, float totalMP) {
        this.currentMP.text = currentMP + string.Empty;
        this.ttMP.text = totalMP + string.Empty;
        // The fill is the current share of the total, e.g. 40 of 200 MP gives 0.2.
        sliderMP.value = currentMP / totalMP;
    }

    public void SetHPSlider(float currentHP, float totalHP) {
        this.ttHP.text = totalHP + string.Empty;
        this.currentHP.text = currentHP + string.Empty;
        sliderHP.value = currentHP / totalHP;
    }

    // 设置人物攻击力
    public void SetAttack(float atk) {
        this.atk.text = atk + string.Empty;
    }

    void OnDisable() {
        // Removes the handlers added in Start, so PlayerInfo stops calling into this panel once it
        // is disabled.
        PlayerInfo._instance.SetMPSlider -= SetMPSlider;
        PlayerInfo._instance.SetHPSlider -= SetHPSlider;
    }
}
