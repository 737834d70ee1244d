/*
 * Builds the shop grid from bag items 0 to 5, opens a confirmation dialog for the chosen entry,
 * and on confirmation charges coins and adds the items. ShowBuy stores itemID, and ButtonYes reads
 * it together with the quantity label.
 */
using UnityEngine;

public class ShopUIManager : MonoBehaviour {
	public static ShopUIManager _instance;
	public GameObject itemPrefab;
	public GameObject grid;
	ShopIcons si;
	EquipArm equipArm;
	public GameObject buyBG;
	[HideInInspector]
	public int itemID;
	public UILabel count;
	private TweenAlpha ts;
	public UIScrollBar scrollBar;

	void Awake()
	{
		_instance = this;
		ts = GetComponent<TweenAlpha>();
		
	}
	void Start () {
		ShowProduct ();
		HideBuy ();
	}

	//添加显示商品
	public void ShowProduct(){
		for (int i = 0; i < 6; i++) {
			equipArm = BagManager._instance.GetData(i)as EquipArm;
			
			GameObject temp = NGUITools.AddChild(grid,itemPrefab);
			// Repositioning after each add keeps the grid laid out as children arrive.
			grid.GetComponent<UIGrid>().Reposition();
			si =temp.GetComponent<ShopIcons>();
			si.SetSpriteIcon(i,equipArm.icon,equipArm.name,equipArm.buy,equipArm.atk,equipArm.def);
		}
	}



	//隐藏商城对话框
	public void HideBuy(){
		buyBG.SetActive (false);
	}
	//显示商城对话框
	public void ShowBuy(int id){
		//获取当前点击的对象ID
		itemID = id;
		buyBG.SetActive (true);
	}

	public void Show(){
		ts.PlayForward();
		scrollBar.value = 0;
	}

	public void Hide(){
		ts.PlayReverse();
	}
	//购买物品
	public void ButtonYes(){
		Equipment equip = BagManager._instance.GetData(itemID);

		
		// The cost is quantity times unit price, e.g. 3 at 50 needs 150 coins. int.Parse throws
		// FormatException if the count label is not an integer.
		if(PlayerInfo._instance.coin >= int.Parse(count.text)*equip.buy)
		{
			//添加物品
			for(int i = int.Parse(count.text); i > 0; i--)
				BagManager._instance.AddItem(equip.id);
			HideBuy ();
			// Coins are deducted through UpdateMoney after the items are added, so the money label
			// refreshes too.
			PlayerInfo._instance.UpdateMoney(-int.Parse(count.text)*equip.buy);
			TipsManager._instance.ShowBuy();
		}else
		{
			TipsManager._instance.ShowCoinTip();
		}
	}
}
