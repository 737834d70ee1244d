/*
 * One shop entry: SetSpriteIcon fills its icon and labels and stores the item ID, which Buy hands
 * to ShopUIManager to open the purchase dialog.
 */
using UnityEngine;

public class ShopIcons : MonoBehaviour {
	public UISprite icon;
	public int id;
	public UILabel name;
	public UILabel price;
	public UILabel atk;
	public UILabel def;

	public void SetSpriteIcon(int id,string icon,string name,int price,int atk,int def){
		this.id = id;
		this.icon.spriteName = icon;
		this.name.text = name;
		this.price.text = price + string.Empty;
		this.atk.text = atk + string.Empty;
		this.def.text = def  + string.Empty;
	}

	public void Buy(){
		ShopUIManager._instance.ShowBuy (id);
	}
}
