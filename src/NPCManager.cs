/*
 * Loads NPC records once from a JSON text asset in Resources and serves them by ID. The instance
 * survives scene loads. The table is filled in Start, so lookups made before Start find nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class NPCManager : MonoBehaviour {
	public static NPCManager _instance;
	public string path = "NPCTable";
	private Dictionary<int, NPCData> npcDatas = new Dictionary<int, NPCData> ();
	void Awake () {
		_instance = this;
		DontDestroyOnLoad (this);
	}

	void Start () {
		LoadData ();
	}

	//通过Resources加载NPC数据
	void LoadData ()
	{
		string temp = Resources.Load (path).ToString ();
		List<NPCData> lst = JsonMapper.ToObject<List<NPCData>> (temp);

		foreach (NPCData info in lst) {
			// Dictionary.Add throws ArgumentException if two records share an npcID.
			npcDatas.Add (info.npcID, info);
		}
	}

	//通过键来获取数据
	public NPCData GetData(int id){
		// An unknown ID returns null rather than throwing.
		if (npcDatas.ContainsKey (id)) {
			return npcDatas [id]; 
		}
		return null;
	}
	void Update () {
	
	}
}
