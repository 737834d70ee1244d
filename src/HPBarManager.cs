/*
 * Creates an HP slider and a hit-text label as children of this object. Both are set to follow the
 * given target. The slider is returned and the label comes back through the out parameter.
 */
using UnityEngine;

public class HPBarManager : MonoBehaviour { //怪出現時出現血條與攻擊字並跟隨怪物

    public static HPBarManager _instance;
    public GameObject HPSliderPrefab;
    public GameObject hudTextPrefab;

    void Awake() {
        _instance = this;
    }
	
	public GameObject GetHPBar(Transform target, out GameObject hudText) {

        //怪出現呼叫
        GameObject go = NGUITools.AddChild(this.gameObject, HPSliderPrefab);
        go.GetComponent<UIFollowTarget>().target = target;
        // The caller receives both objects and must keep them.
        hudText = NGUITools.AddChild(this.gameObject, hudTextPrefab);
        hudText.GetComponent<UIFollowTarget>().target = target;

        return go;
	}
}
