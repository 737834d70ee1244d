/*
 * Drains a skill icon's fill to show cooldown. The first call while not cooling fills the sprite
 * and sets the one flag that every sprite passed in shares.
 */
using UnityEngine;

public class SkillCD : MonoBehaviour {
    public static SkillCD _instance;
    // 是否冷却中
    public bool isFraze = false;

    void Awake() {
        _instance = this;
    }

    /// <summary>
    /// 技能冷却
    /// </summary>
    public void CD(float coldCD, UISprite sprite, bool isFreeze) {
        // 使用技能的时候 冷却时间初始化
        if (isFraze == false) {
            sprite.fillAmount = 1;
            isFraze = true;
        }
        // 根据传过来的技能冷却时间更新显示的效果
        if (isFreeze) {
            // Drains 1 / coldCD of the fill per second, e.g. coldCD 5 empties it in five seconds,
            // snapping to 0 under 0.05.
            sprite.fillAmount -= 1 / coldCD * Time.deltaTime;
            if (sprite.fillAmount < 0.05) {
                sprite.fillAmount = 0;
                isFraze = false;
            }
        }
    }
}
