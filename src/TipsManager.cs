/*
 * Item tip panel. Show fills it from the table entry of the clicked bag item and remembers that
 * Item, and WearEquip and Sell pass its id to BagManager. The repeat-wear, coin and buy tips each
 * appear for one second through coroutines. Awake hides all panels at the start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TipsManager : MonoBehaviour
{
    public static TipsManager _instance;
    public UISprite sprite;
    public UILabel name;
    public UILabel des;
    public UILabel atk;
    public UILabel def;
    Item item;
    public GameObject panel;
    /// <summary>
    /// Slot number of the last item shown, copied from its itemPartpart.
    /// </summary>
    public int  part;
    public GameObject tipWear;
    public GameObject coinTip;
    public GameObject buy;
    private void Awake()
    {
        _instance = this;
        panel.SetActive(false);
        tipWear.SetActive(false);
        coinTip.SetActive(false);
        buy.SetActive(false);
    }

    public void Show(GameObject equip)
    {
        item = equip.GetComponent<Item>();
        Equipment eq = BagManager._instance.GetData(item.id);
        // Only type 0 fills the fields. For other types the panel opens still showing the previous
        // item's text.
        switch (eq.type)
        {
            case 0:
                EquipArm equipArm = eq as EquipArm;
                sprite.spriteName = equipArm.icon;
                name.text = equipArm.name;
                des.text = equipArm.des;
                atk.text = equipArm.atk.ToString();
                def.text = equipArm.def.ToString();
                part = equipArm.itemPartpart;
                break;
            case 1://主动技能
                break;
        }
        panel.SetActive(true);
    }
    //穿戴装备
    public void WearEquip()
    {
        // item is the Item remembered by the last Show, so Show must run before this method.
        BagManager._instance.WearEquipment(item.id);
        panel.SetActive(false);
    }


    public void WearShow()
    {
        tipWear.SetActive(true);
        StartCoroutine(Wear());
    }

    public void Sell()
    {
        BagManager._instance.Sell(item.id);
        panel.SetActive(false);
    }

    public void ShowCoinTip()
    {
        coinTip.SetActive(true);
        // HideTips hides both the coin and the buy tip, so when either one's second is up the
        // other is hidden too.
        StartCoroutine(HideTips());
    }

    public void ShowBuy()
    {
        buy.SetActive(true);
        StartCoroutine(HideTips());
    }

    IEnumerator Wear()
    {
        yield return new WaitForSeconds  (1f);
        tipWear.SetActive(false);
    }

    IEnumerator HideTips()
    {
        yield return new WaitForSeconds(1f);
        coinTip.SetActive(false);
        buy.SetActive(false);
    }

}
