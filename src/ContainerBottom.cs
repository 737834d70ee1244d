/*
 * Holds the bottom panel's experience bar and exposes it through a static instance set in Awake.
 */
using UnityEngine;

// 底部容器上面有
// 一个exp
public class ContainerBottom : MonoBehaviour {
    public static ContainerBottom _instance;
    // 经验
    public UISlider expSlider;

    void Awake() {
        _instance = this;
    }

    public void SetExpSlider(float currentEXP, float totalExp) {
        // The bar shows the fraction of the level earned, e.g. 30 of 120 gives 0.25.
        expSlider.value = currentEXP / totalExp;
    }
}
