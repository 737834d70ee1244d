// Small working replacement for the NGUI interface kit, written from its callers in src/: widgets keep the
// values the scripts set, buttons, bars and toggles run their delegates, and nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public int depth;
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1;
}

public class UIInput : MonoBehaviour
{
    public string value = string.Empty;
}

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    public EventDelegate(Callback call) { callback = call; }
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) d.callback();
    }
}

public class UIProgressBar : MonoBehaviour
{
    /// <summary>The bar whose onChange delegates are running.</summary>
    public static UIProgressBar current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] float barValue = 1;

    public float value
    {
        get { return barValue; }
        set
        {
            barValue = Mathf.Clamp01(value);
            UIProgressBar before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }
}

public class UISlider : UIProgressBar { }
public class UIScrollBar : UISlider { }

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] bool toggleValue;

    public bool value
    {
        get { return toggleValue; }
        set
        {
            toggleValue = value;
            UIToggle before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

/// <summary>The pointer's state over the interface, set by the host.</summary>
public class UICamera : MonoBehaviour
{
    public static bool isOverUI;
    /// <summary>The object under the pointer, where a dragged item is released.</summary>
    public static GameObject hoveredObject;
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return World.Clone(prefab, parent.transform);
    }

    /// <summary>Takes the children off at once and destroys them at the end of the frame.</summary>
    public static void DestroyChildren(Transform t)
    {
        while (t.childCount > 0)
        {
            GameObject child = t.GetChild(0).gameObject;
            child.transform.SetParent(null);
            Object.Destroy(child);
        }
    }
}

/// <summary>Lays its active children out in rows of maxPerLine (one row when 0).</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200;
    public float cellHeight = 200;
    public int maxPerLine;

    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            int column = maxPerLine > 0 ? index % maxPerLine : index, row = maxPerLine > 0 ? index / maxPerLine : 0;
            child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, 0);
            index++;
        }
    }
}

/// <summary>A drag start (OnDragStart) and a release (OnDragEnd over UICamera.hoveredObject) reach the overrides.</summary>
public class UIDragDropItem : MonoBehaviour
{
    protected virtual void OnDragDropStart() { }
    protected virtual void OnDragDropRelease(GameObject surface) { }
    void OnDragStart() { OnDragDropStart(); }
    void OnDragEnd() { OnDragDropRelease(UICamera.hoveredObject); }
}

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;

    void Update()
    {
        if (target) transform.position = target.position;
    }
}

/// <summary>Floating text entries that leave after their stay time.</summary>
public class HUDText : MonoBehaviour
{
    public class Entry
    {
        public string text;
        public Color color;
        public float until;
    }

    [System.NonSerialized] public List<Entry> entries = new List<Entry>();

    public void Add(object obj, Color c, float stayDuration)
    {
        entries.Add(new Entry { text = obj.ToString(), color = c, until = Time.time + stayDuration });
    }

    void Update()
    {
        entries.RemoveAll(e => Time.time > e.until);
    }
}

/// <summary>Moves value from one alpha to the other over the duration.</summary>
public class TweenAlpha : MonoBehaviour
{
    public float from = 0;
    public float to = 1;
    public float duration = 1;
    public float value;
    float factor;
    int direction;

    public void PlayForward() { direction = 1; }
    public void PlayReverse() { direction = -1; }

    void Update()
    {
        if (direction == 0) return;
        factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
        value = from + (to - from) * factor;
        if (factor == 0 || factor == 1) direction = 0;
    }
}
