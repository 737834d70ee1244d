/*
 * Keeps a JSON character record in the persistent data folder. On first run it seeds the record
 * from the StreamingAssets copy, and pressing O overwrites it with the live PlayerInfo stats.
 * ReadData, SaveData and WriteData share the infos array, so WriteData only has content after
 * ReadData has filled it.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using LitJson;

public class InitData : MonoBehaviour
{
    public static InitData _instance;
    string fullPath;
    string persistent;
    public string path = "/Message.txt";

    void Awake()
    {
        _instance = this;
        fullPath = Application.streamingAssetsPath + path;

        persistent = Application.persistentDataPath + path;

        print(persistent);


        // The copy runs only when no persistent file exists, so saved progress is not replaced by
        // the bundled defaults.
        if (!File.Exists(persistent))
        {
            // The coroutine finishes on a later frame, so on a first run the persistent file is
            // not there yet when Awake returns.
            StartCoroutine(RemoveData());
        }
        LoadData();
    }

    //将读取出来的数据保存到本地沙盒中
    IEnumerator RemoveData()
    {
        // WWW is used because streamingAssetsPath cannot be read through File on every platform;
        // where it is a plain path (desktop, editor), WWW needs it as a file:// URL.
        WWW www = new WWW(fullPath.Contains("://") ? fullPath : "file://" + fullPath);

        yield return www;
        // On a failed download nothing is written and only the error is printed, so the next
        // launch tries the copy again.
        if (www.error == null)
        {
            string textTemp = www.text;
            StreamWriter sw = new StreamWriter(persistent);
            sw.Write(textTemp);
            sw.Close();
            sw.Dispose();
            print("人物数据信息转移成功");
        }
        else
        {
            print(www.error);
        }
    }

    StreamReader sr;
    string temp;
    Messages[] infos;
    //添加读取数据的方法
    public void ReadData()
    {
        // StreamReader throws if the persistent file is absent, e.g. before the first copy has
        // completed.
        sr = new StreamReader(persistent);
        temp = sr.ReadToEnd();
        sr.Close();
        //解析
        infos = JsonMapper.ToObject<Messages[]>(temp);
    }
    //修改数据写入的方法
    public void WriteData()
    {
        // The whole array is serialised, so entries that SaveData did not touch are written back
        // as they were read.
        string json = JsonMapper.ToJson(infos);
        StreamWriter sw = new StreamWriter(persistent);
        sw.Write(json);
        sw.Close();
    }

    //数据读取
    void LoadData()
    {

    }

    public void SaveData()
    {
        ReadData();
        // The break after the first pass means only the first entry is updated and written; an
        // empty array writes nothing.
        for (int i = 0; i < infos.Length; i++)
        {
            // Each value is stored as text by concatenating it with an empty string, e.g. level 3
            // becomes "3". currentExp keeps the value that was read.
            infos[i].level = PlayerInfo._instance.level + string.Empty;
            infos[i].currentHP = PlayerInfo._instance.currentHP + string.Empty;
            infos[i].totalHP = PlayerInfo._instance.totalHP + string.Empty;
            infos[i].currentMP = PlayerInfo._instance.currentMP + string.Empty;
            infos[i].totalMP = PlayerInfo._instance.totalMP + string.Empty;
            infos[i].addPower = PlayerInfo._instance.addPower + string.Empty;
            infos[i].totalPower = PlayerInfo._instance.totalPower + string.Empty;
            infos[i].addDefend = PlayerInfo._instance.addDefend + string.Empty;
            infos[i].totalDefend = PlayerInfo._instance.totalDefend + string.Empty;
            infos[i].gold = PlayerInfo._instance.gold + string.Empty;
            infos[i].money = PlayerInfo._instance.coin + string.Empty;
            WriteData();
            print("保存成功！");
            break;
        }
    }


    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            SaveData();
        }
    }

    /// <summary>
    /// String-only mirror of one saved JSON record; LitJson maps each name in the file to the field
    /// of the same name.
    /// </summary>
    public class Messages
    {
        public string level;
        public string totalHP;
        public string currentHP;
        public string totalMP;
        public string currentMP;
        public string addPower;
        public string totalPower;
        public string addDefend;
        public string totalDefend;
        public string currentExp;
        public string money;
        public string gold;
    }
}
