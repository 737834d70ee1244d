/*
 * NGUI drag-and-drop bag item carrying an id, an icon and a count label. Dropping it on a cell
 * moves it there, dropping it on another item swaps the two, and clicking it opens the item tip.
 */
using UnityEngine;

//装备物品  实现物品拖拽以及数量增加
public class Item : UIDragDropItem
{
    public UISprite icon;
    public UILabel count;
    public int id;
    Transform oldCell;
    //UIWidget 以UI显示在屏幕上的任何东西的基类。
    UIWidget uiw;
    public void AddCount(int num)
    {
        // The count label must hold an integer. When the result is 0 or less, Destroy removes the
        // object at the end of the frame.
        int temp = int.Parse(count.text);
        temp += num;
        if (temp <= 0)
        {
            count.text = "1";
            Destroy(gameObject);
        }
        count.text = temp.ToString();
    }

    //实现拖拽:重写NGUI脚本中的方法
    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();
        uiw = GetComponent<UIWidget>();
        oldCell = transform.parent;
        // Raised depths keep the dragged icon and count above the other bag items; release sets
        // them back to 27 and 28.
        uiw.depth = 28;
        count.depth = 29;
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);
        if(surface != null && surface.tag == "Cell")
        {
            transform.SetParent(surface.transform);
            transform.localPosition = Vector3.zero;
        }
        else if(surface != null && surface.tag == "Item")
        {
            // The other item's cell is saved before either item is reparented, so the two can
            // trade places.
            Transform trans = surface.transform.parent;
            surface.transform.SetParent(transform.parent);
            surface.transform.localPosition = Vector3.zero;
            transform.SetParent(trans);
            transform.localPosition = Vector3.zero;
        }
        else
        {
            // Dropped anywhere else, or over nothing, the item goes back to its old cell.
            transform.SetParent(oldCell);
            transform.localPosition = Vector3.zero;
        }
        uiw.depth = 27;
        count.depth = 28;
    }
    public void OnClick()
    {
        TipsManager._instance.Show(gameObject);
    }


}
