/*
 * Shows a warning sprite on request and hides it again after it has stayed visible for just over
 * one second. Other scripts reach it through the static instance.
 */
using UnityEngine;

public class DamageWarning : MonoBehaviour {   //玩家掉血時螢幕閃爍警示

	public static DamageWarning _instance;

    public TweenAlpha ta;
    public UISprite sprite;
    private float timer;

	void Awake() {
		_instance = this;
        Hide();
	}

    void Update() {
        if (sprite.enabled) {
            timer += Time.deltaTime;
            // The timer only advances while the sprite is visible. Show does not reset it, so
            // calling Show again while the sprite is shown does not lengthen the display.
            if (timer > 1) {
                Hide();
                timer = 0;
            }
        }
    }

    public void Show() {
        sprite.enabled = true;
    }

    public void Hide() {
        sprite.enabled = false;
    }
}
