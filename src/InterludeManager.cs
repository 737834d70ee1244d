/*
 * Loading screen that shows a mask with a random tip and image and holds the slider that
 * ChangeScene fills. The screen survives scene loads and starts hidden with the slider at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class InterludeManager : MonoBehaviour {

    public static InterludeManager _instance;
    public GameObject paneLMask;
    public Sprite[] icons;
    public Text text;
    public Text tip;
    public Slider slider;
    public Image image;
    string[] tips = { "多做任务才能快速升级 ",
        "等级提升到一定时，再去下副本，不然会被怪物秒杀的哦！",
        "主线任务做完可以做支线任务 ",
        "完成任务可获得大量金币、经验 " };
    private void Awake()
    {
        DontDestroyOnLoad(this);
        _instance = this;
        Hide();
    }

    public void Show()
    {
        paneLMask.SetActive(true);
        // Random.Range with ints leaves out the upper bound, so the index is 0 to 3, and icons
        // needs at least four entries.
        tip.text = tips[Random.Range(0, tips.Length)];
        image.sprite = icons[Random.Range(0, 4)];
    }

    public void Hide()
    {
        paneLMask.SetActive(false);
        SetSlider(0);
    }

    public void SetSlider(float num)
    {
        slider.value = num;
    }
    public void SliderShow()
    {
        // The format p0 shows the slider value, 0 to 1, as a whole percentage. Example: 0.456
        // shows about 46 percent.
        text.text = string.Format("{0:p0}", slider.value);
    }

}
