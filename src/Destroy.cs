/*
 * Destroys its game object lifetime seconds after the object wakes.
 */
using UnityEngine;

// 销毁对象
public class Destroy : MonoBehaviour {

    public float lifetime = 2.0f;

    void Awake() {
        // 经过一段时间后自动销毁
        Destroy(gameObject, lifetime);
    }
}
