/*
 * Destroys its game object once every particle system on it and its children has stopped, checking
 * each frame.
 */
using UnityEngine;

public class ParticleAutoDestruction : MonoBehaviour {
    private ParticleSystem[] particleSystems;

    void Start() {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    void Update() {
        // Starts true and any system still running clears it; with no systems found the object is
        // destroyed on its first Update.
        bool isStop = true;
        foreach (var particleSystem in particleSystems) {
            if (!particleSystem.isStopped) {
                isStop = false;
            }
        }
        // 特效组件都播放完了就删除掉
        if (isStop) {
            Destroy(gameObject);
        }
    }
}
