/*
 * Keeps the item table loaded from a JSON resource, keeps bag slots and worn-equipment slots in
 * step with two XML save files, and handles adding, stacking, wearing, selling and arranging
 * items. Awake loads the table and, when the persistent copies are absent, starts copying the
 * starting XML files from streamingAssets into persistentDataPath. Start waits until both copies
 * exist, loads them and calls InitBag to build item objects in the cells. The XML node lists are
 * shared state: node i of the bag file belongs to cells[i], node i of the character file belongs
 * to equipCell[i], and Save writes the cells back by that same index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml;
using LitJson;

public class BagManager : MonoBehaviour {
    public static BagManager _instance;
    private void Awake()
    {
        _instance = this;
        // LoadData can run before the paths are set because it reads only the Resources asset
        // named by dataPath.
        LoadData();
        path = Application.streamingAssetsPath + "/Bag.xml";
        persistent = Application.persistentDataPath + "/Bag.xml";
        print(persistent);
        // The copy starts only when the persistent file is missing, so progress already saved in
        // persistentDataPath is not replaced by the starting file.
        if (File.Exists(persistent) == false)
        {
            StartCoroutine(RemoveData());
        }

        path_C = Application.streamingAssetsPath + "/Character.xml";
        persistent_C = Application.persistentDataPath + "/Character.xml";
        print(persistent_C);
        if (File.Exists(persistent_C) == false)
        {
            print("不存在");
            StartCoroutine(RemoveData_C());
        }
    }

    public string dataPath = "ItemInfoTables";
    /// <summary>
    /// Item table keyed by id. Only entries of type 0 are stored, as EquipArm. GetData returns null
    /// for other ids, while the direct indexing used elsewhere in this class throws
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<int, Equipment> equipdatas = new Dictionary<int, Equipment>();

    //数据加载
    private void LoadData()
    {
        // Resources.Load takes a path relative to a Resources folder with no extension, and the
        // asset's text must be a JSON array.
        string data = Resources.Load(dataPath).ToString();
        JsonData jsonData = JsonMapper.ToObject(data);

        for (int i = 0; i < jsonData.Count; i++)
        {
            // The type field picks the concrete class, so each element is turned back into JSON
            // text for JsonMapper to map onto that class.
            int type = (int)jsonData[i]["type"];
            string d = jsonData[i].ToJson();
            switch (type)
            {
                case 0:
                    EquipArm equipArm = JsonMapper.ToObject<EquipArm>(d);
					// Dictionary.Add throws on a duplicate key, so every id in the table must be
					// unique.
					equipdatas.Add(equipArm.id, equipArm);
                    break;
                case 1://主动技能
					break;
			}
		}
	}

    //数据访问
    public Equipment GetData(int id)
    {
        if(equipdatas.ContainsKey(id))
        {
            return equipdatas[id];
        }

        return null;
    }

    //背包格子
    public GameObject[] cells;
    //物品模型
    public GameObject itemPrefab;
    /// <summary>
    /// Last id passed to AddItem. The P key in Update also uses it as the next id to add and wraps
    /// it by the table count.
    /// </summary>
    private int index;
    /// <summary>
    /// Unity runs a Start that returns IEnumerator as a coroutine, so the frames spent polling
    /// below do not hold up the rest of the game.
    /// </summary>
    private IEnumerator Start()
    {
        // On first launch the starting files are copied a frame or more later, so loading waits for them.
        while (!File.Exists(persistent) || !File.Exists(persistent_C))
        {
            yield return null;
        }
        xmlDoc = new XmlDocument();
        xmlDoc.Load(persistent);
        // FirstChild is used as the root element, so each XML file must begin directly with that
        // element, with no declaration or comment before it.
        root = xmlDoc.FirstChild;
        xmlNodeList = root.ChildNodes;

        xmlDoc_C = new XmlDocument();
        xmlDoc_C.Load(persistent_C);
        root_C = xmlDoc_C.FirstChild;
        xmlNodeList_C= root_C.ChildNodes;

		InitBag();

	}

    //初始背包
    public void InitBag()
    {
        // Node i is drawn into cells[i], so the bag file must not hold more entries than there are
        // cells.
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            //跳过空道具
            if (xmlNodeList[i]["id"].InnerText == "-1")
            {
                continue;
            }
            // This throws when the id is not in the table, for example the id of an item of a type
            // other than 0.
            Equipment equipment = equipdatas[int.Parse(xmlNodeList[i]["id"].InnerText)];
            GameObject go = NGUITools.AddChild(cells[i], itemPrefab);
            go.transform.localPosition = Vector3.zero;
            Item item = go.GetComponent<Item>();
            item.id = equipment.id;
            item.icon.spriteName = equipment.icon;
            item.count.text = xmlNodeList[i]["count"].InnerText;
        }

		// The same pass for worn equipment. Character node i goes into equipCell[i] using the
		// equipment prefab, which carries GetId and UISprite instead of Item.
		for (int i = 0; i < xmlNodeList_C.Count; i++) {
			if (xmlNodeList_C [i] ["id"].InnerText == "-1") {
				continue;
			}
			Equipment equipment = equipdatas [int.Parse (xmlNodeList_C [i] ["id"].InnerText)];
			GameObject go = NGUITools.AddChild (equipCell [i], itemPrefab_C);
			go.transform.localPosition = Vector3.zero;
			go.GetComponent<GetId> ().id = equipment.id;
			go.GetComponent<UISprite> ().spriteName = equipment.icon;
		}
	}

    public void Save(){
        // Walks the cells by index and writes each one into the XML node with the same index.
        // Cells beyond the node count are not saved.
        for (int i = 0; i < cells.Length; i++)
        {
            if (cells[i].transform.childCount > 0)
            {
                if (i < xmlNodeList.Count)
                {
                    // Only the child nodes named id and count are set; any other nodes in the
                    // entry keep their text.
                    foreach (XmlNode xmlNode in xmlNodeList[i])
                    {
                        if (xmlNode.Name == "id")
                            xmlNode.InnerText = cells[i].GetComponentInChildren<Item>().id + string.Empty;
                        if (xmlNode.Name == "count")
                            xmlNode.InnerText = cells[i].transform.GetChild(0).GetComponent<Item>().count.text;
                    }
                }
            }
            else
            {
                if (i < xmlNodeList.Count)
                {
                    // An empty cell is written as id and count -1, which is the marker InitBag
                    // skips on load.
                    xmlNodeList[i]["id"].InnerText = "-1";
                    xmlNodeList[i]["count"].InnerText = "-1";
                }
            }            
        }
        // Writes to the persistent copy only; the streamingAssets file is only read, by
        // RemoveData.
        xmlDoc.Save(persistent);

		// Worn slots are saved the same way, but only the id is written, because equipment objects
		// carry no count.
		for (int i = 0; i < equipCell.Length; i++)
		{
			if (equipCell [i].transform.childCount > 0)
			{
                if (i < xmlNodeList_C.Count)
                {
                    print("存了一个");
                    foreach (XmlNode xmlNode in xmlNodeList_C[i])
                    {
                        if (xmlNode.Name == "id")
                            xmlNode.InnerText = equipCell[i].transform.GetChild(0).GetComponent<GetId>().id.ToString();
                    }
                }
			}
			else
			{
                if (i < xmlNodeList_C.Count)
                {
                    xmlNodeList_C[i]["id"].InnerText = "-1";
                }
            }            
		}
		xmlDoc_C.Save(persistent_C);
	}

    //添加物品(物品Id)
    public void AddItem(int id)
    {
        // Storing the id here makes the P key in Update continue from this item.
        index = id;
        Equipment equip = equipdatas[index];
        //检测背包里是否有相同物品
        bool hasItem = false;
        // Stacks are matched by icon sprite name rather than by id, and the loop does not stop at
        // the first match.
        for (int i = 0; i < cells.Length; i++)
        {
            if (cells[i].transform.childCount > 0)
            {
                Item item = cells[i].transform.GetComponentInChildren<Item>();
                //背包中有相同物品，物品数量增加
                if (item.icon.spriteName == equip.icon)
                {
                    hasItem = true;
                    item.AddCount(1);
                }
            }
        }

        if (!hasItem)
        {
            //背包中没有相同物品
            //检测有无空余格子
            for (int i = 0; i < cells.Length; i++)
            {
                if (cells[i].transform.childCount == 0)
                {

                    GameObject go = NGUITools.AddChild(cells[i], itemPrefab);
                    go.transform.localPosition = Vector3.zero;
                    go.GetComponent<Item>().icon.spriteName = equip.icon;
                    go.GetComponent<Item>().id = equip.id;
                    return;
                }
            }

        }
    }

    //整理背包
    public void Arrange()
    {
        //查找空格子
        for (int i = 0; i < cells.Length; i++)
        {
            // For each empty cell i, the first filled cell after it gives up its item. Example:
            // with cells [A, empty, empty, B], i=1 finds B at j=3, giving [A, B, empty, empty]; at
            // i=2 no filled cell remains after it.
            for (int j = i + 1; j < cells.Length; j++)
                //有物品的格子
                if (cells[i].transform.childCount == 0 && cells[j].transform.childCount > 0)
                {
                    cells[j].transform.GetChild(0).SetParent(cells[i].transform);
                    // SetParent keeps the world position, so the local position is reset to place
                    // the item in its new cell.
                    cells[i].transform.GetChild(0).localPosition = Vector3.zero;
                    break;
                }
        }
    }

    //获取身上装备
    public GameObject[] equipCell;
    //装备模型
    public GameObject itemPrefab_C;

    public UILabel money;

    //穿戴装备
    public void WearEquipment(int id)
    {
        // The as cast gives null for entries that are not EquipArm. Only type 0 entries are
        // loaded, and they are all EquipArm.
        EquipArm Arm = equipdatas [id] as EquipArm;
        for (int i = 0; i < equipCell.Length; i++)
        {
            // Every equip slot whose Cell.part matches itemPartpart is handled, because the loop
            // does not stop at the first match.
            if (Arm.itemPartpart == equipCell[i].GetComponent<Cell>().part)
            {
                // Empty slot: one unit is taken from the first bag stack with the same icon, the
                // worn object is created, and the item's full atk and def are added to the player.
                if (equipCell[i].transform.childCount == 0)
                {
                    for (int j = 0; j < cells.Length; j++)
                    {
                        if (cells[j].transform.childCount > 0 && cells[j].transform.GetComponentInChildren<Item>().icon.spriteName == Arm.icon)
                        {
                            cells[j].transform.GetComponentInChildren<Item>().AddCount(-1);
                            break;
                        }
                    }
                    GameObject go = NGUITools.AddChild(equipCell[i], itemPrefab_C);
                    go.transform.localPosition = Vector3.zero;
                    go.GetComponent<UISprite>().spriteName = Arm.icon;
                    go.GetComponent<GetId> ().id = Arm.id;
                    PlayerInfo._instance.UpdatePowerDefend(Arm.atk, Arm.def);
                    // Depth 36 draws the worn icon above the bag items, which use depth 27 at rest
                    // and 28 while dragged.
                    go.GetComponent<UIWidget> ().depth = 36;

                }
                else if (equipCell[i].transform.GetChild(0).GetComponent<UISprite>().spriteName == Arm.icon)
                {
                    print("重复穿戴");
                    TipsManager._instance.WearShow();
                }
                else
                {
                    // Replacing: the old item returns to the bag through AddItem, and the player
                    // gets only the difference. Example: old atk 5 and new atk 8 add 3.
                    EquipArm old = equipdatas[equipCell[i].transform.GetChild(0).GetComponent<GetId>().id] as EquipArm;
                    AddItem(old.id);
                    PlayerInfo._instance.UpdatePowerDefend(Arm.atk - old.atk, Arm.def - old.def);

                    // The old object is removed first so the slot keeps one child, which
                    // GetChild(0) here and in Save reads.
                    NGUITools.DestroyChildren(equipCell[i].transform);
                    GameObject go = NGUITools.AddChild(equipCell[i], itemPrefab_C);
                    go.transform.localPosition = Vector3.zero;
                    go.GetComponent<UISprite>().spriteName = Arm.icon;
                    go.GetComponent<GetId> ().id = Arm.id;
                    go.GetComponent<UIWidget> ().depth = 36;
                    // Unlike the empty-slot branch, this matches bag items by id and takes one
                    // unit from every matching stack.
                    for (int j = 0; j < cells.Length; j++)
                    {
                        if (cells[j].transform.childCount > 0 && cells[j].transform.GetChild(0).GetComponent <Item>().id == Arm.id)
                        {
                            cells[j].transform.GetChild(0).GetComponent<Item>().AddCount(-1);
                        }
                    }
                }
            }
        }
    }

    //出售物品
    public void Sell(int id)
    {
        // The whole stack is sold for its count times the table's sell price. Example: 3 items
        // with sell 20 add 60 coins. Every stack with this id is sold.
        for (int i = 0; i < cells.Length; i++)
        {
            if(cells[i].transform.childCount>0&&cells[i].transform.GetChild(0).GetComponent<Item>().id==id)
            {
                int count = int.Parse(cells[i].transform.GetChild(0).GetComponent<Item>().count.text);
                Equipment equipment = equipdatas[id];
                int addCoin = count * equipment.sell;
                PlayerInfo._instance.UpdateMoney(addCoin);
                NGUITools.DestroyChildren(cells[i].transform);
            }
        }
    }

    void Update()
    {
        // P adds the item whose id is index, then moves index on, cycling through 0 to
        // equipdatas.Count-1. Example: with 4 entries, 3 becomes 0.
        if (Input.GetKeyDown(KeyCode.P))
        {
            AddItem(index);
            index += 1;
            index %= equipdatas.Count;
        }

        // O writes both XML files through Save.
        if (Input.GetKeyDown(KeyCode.O))
        {
            Save();
        }
    }

    #region 存储数据
    private XmlDocument xmlDoc;
    private XmlNode root;
    private XmlNodeList xmlNodeList;
    /// <summary>
    /// path is the starting file in streamingAssets, read only by RemoveData. persistent is the
    /// writable copy that is loaded and saved.
    /// </summary>
    string path;
    string persistent;

    //新建 方便存档
    private XmlDocument xmlDoc_C;
    private XmlNode root_C;
    private XmlNodeList xmlNodeList_C;
    string path_C;
    string persistent_C;

    IEnumerator RemoveData()
    {
        WWW www = new WWW(path.Contains("://") ? path : "file://" + path);
        yield return www;
        // On error nothing is written, so the loop in Start keeps waiting for the file.
        if (www.error == null)
        {
            string data = www.text;
            // StreamWriter creates the file, or overwrites it if it exists.
            StreamWriter sw = new StreamWriter(persistent);
            sw.Write(data);
            sw.Close();
            sw.Dispose();
            print("背包信息转移成功！");
        }
        else
        {
            print(www.error);
        }
    }
	/// <summary>
	/// The same copy for the character file. On error nothing is logged and Start keeps waiting.
	/// </summary>
	IEnumerator RemoveData_C()
	{
		WWW www = new WWW(path_C.Contains("://") ? path_C : "file://" + path_C);
		yield return www;
		if (www.error == null)
		{
			string data = www.text;
			StreamWriter sw = new StreamWriter(persistent_C);
			sw.Write(data);
			sw.Close();
			sw.Dispose();
			print("人物信息保存成功！");
		}
	}
	#endregion

}
