/*
 * Item table record that LitJson fills by field name from the JSON resource.
 */
using UnityEngine;

public class Equipment  {
    public int id;
    public string name;
    public int type;
    public string icon;
    public string des;
    public int sell;
    public int buy;
    public int count;
}
