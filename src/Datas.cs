/*
 * Stores the account records as a JSON array in persistentDataPath, copied from streamingAssets on
 * first run, and handles login, registration, nickname changes and character save and load against
 * that file. The lookup methods reread the whole file into infos before searching it, and
 * WriteData saves the whole array back. LogIn remembers the matching name and password, and later
 * calls find the logged-in record by comparing both. Register does not add records; it fills the
 * first record whose name is -1, so the file's entry count limits how many accounts can exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.IO;
using UnityEngine.SceneManagement;

/// <summary>
/// 用户信息类
/// </summary>
public class Datas : MonoBehaviour
{
    public static Datas _instance;
    /// <summary>
    /// Begins with a slash because it is appended directly to both folder paths.
    /// </summary>
    public string path = "/users.txt";
    string fullPath;
    string persistent;
    StreamReader sr;
    string temp;
    /// <summary>
    /// Set by a successful LogIn. Declaring a field with this name hides the inherited Object.name
    /// inside this class.
    /// </summary>
    string name;
    string passWord;

    /// <summary>
    /// Every field is a string, to match the JSON. InitCharacter parses the numbers out and
    /// SaveCharacter writes them back with ToString. A name of -1 marks a free record, and a
    /// nickName of -1 marks an account without a nickname.
    /// </summary>
    public class PlayerInfos
    {
        public string name;
        public string passWord;
        public string nickName;
        public string level;            
        public string totalHP;
        public string currentHP;
        public string totalMP;
        public string currentMP;
        public string addPower;
        public string totalPower;
        public string money;
        public string gold;
        public string currentExp;
        public string nextLevelExp;
        public string backStory;
    }

    PlayerInfos[] infos;
    private void Awake()
    {
        _instance = this;
        // Keeping this object across scenes keeps the logged-in name and password for the scenes
        // that LogIn opens.
        DontDestroyOnLoad(this);
        //路径必须是可读写的 persistentDataPath
        fullPath = Application.streamingAssetsPath + path;
        persistent = Application.persistentDataPath + path;
        print(persistent);
        if (File.Exists(persistent) == false)
        {
            StartCoroutine(RemoveData());
        }
    }

    IEnumerator RemoveData()
    {
        // WWW reads streamingAssets because it is not a plain file path on every platform; where it
        // is one (desktop, editor), WWW needs it as a file:// URL.
        WWW www = new WWW(fullPath.Contains("://") ? fullPath : "file://" + fullPath);
        yield return www;
        // On error nothing is written, and ReadData's StreamReader throws FileNotFoundException
        // until the file exists.
        if (www.error == null)
        {
            string text = www.text;
            StreamWriter sw = new StreamWriter(persistent);
            sw.Write(text);
            sw.Close();
            sw.Dispose();
            print("数据转移成功");
        }
        else
        {
            print(www.error);
        }
    }

    public void ReadData()
    {
        sr = new StreamReader(persistent);
        temp = sr.ReadToEnd();
        sr.Close();
        // JsonMapper maps each object in the top-level array onto PlayerInfos by field name.
        infos = JsonMapper.ToObject<PlayerInfos[]>(temp);
    }

    public void WriteData()
    {
        // The whole array is serialised, replacing everything in the file.
        string json = JsonMapper.ToJson(infos);
        StreamWriter sw = new StreamWriter(persistent);
        sw.Write(json);
        sw.Close();
    }

    /// <summary>
    /// 登录
    /// </summary>
    /// <param name="name"></param>
    /// <param name="pass"></param>
    /// <returns></returns>
    public bool LogIn(string name, string pass)
    {
        // A null or empty name or password returns false without reading the file.
        if (string.IsNullOrEmpty(name) == false && string.IsNullOrEmpty(pass) == false)
        {
            ReadData();
            foreach (PlayerInfos info in infos)
            {
                if (info.name == name && info.passWord == pass)
                {
                    // Build index 2 is used while the account's nickName is still -1; otherwise
                    // index 3. Each branch also switches the background music.
                    if (info.nickName == "-1")
                    {
                        ChangeScene._instance.ChangedScene(2);
                        Sound._instance.PlayBG("music2");
                    }
                    else
                    {
                        ChangeScene._instance.ChangedScene(3);
                        Sound._instance.PlayBG("bg");
                    }
                    // These credentials select the record in ChangeNick, GetNickName,
                    // InitCharacter and SaveCharacter.
                    this.name = name;
                    this.passWord = pass;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 查找重复用户名
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool FindSameName(string name)
    {
        ReadData();
        for (int i = 0; i < infos.Length; i++)
        {
            if (infos[i].name == name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 注册
    /// </summary>
    /// <param name="name"></param>
    /// <param name="pass"></param>
    /// <param name="repeatPass"></param>
    /// <returns></returns>
    public bool Register(string name, string pass, string repeatPass)
    {
        // All three fields must be non-empty and the two passwords equal; otherwise the result is
        // false.
        if (string.IsNullOrEmpty(name)==false && string.IsNullOrEmpty(pass) == false && string.IsNullOrEmpty(repeatPass) == false
            && pass == repeatPass)
        {
            if (FindSameName(name))
            {
                return false;
            }
            else
            {
                ReadData();
                // When no record has the name -1, nothing is written and the result is false.
                for (int i = 0; i < infos.Length; i++)
                {
                    if (infos[i].name == "-1")
                    {
                        infos[i].name = name;
                        infos[i].passWord = pass;
                        WriteData();
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 点击确定修改昵称时
    /// </summary>
    /// <param name="nickName"></param>
    public void ChangeNick(string nickName)
    {
        ReadData();
        for (int i = 0; i < infos.Length; i++)
        {
            // Both name and password must match, and the first matching record wins.
            if (infos[i].name == name && infos[i].passWord == passWord)
            {
                infos[i].nickName = nickName;
                WriteData();
                break;
            }
        }
    }

    /// <summary>
    /// 点击取消时
    /// </summary>
    /// <returns></returns>
    public string GetNickName()
    {
        ReadData();
        for (int i = 0; i < infos.Length; i++)
        {
            if (infos[i].name == name && infos[i].passWord == passWord)
            {
                return infos[i].nickName; 
            }
        }
        // Returns null when no record matches, for example before any login.
        return null;
    }

    /// <summary>
    /// 进入游戏时初始化角色
    /// </summary>
    public void InitCharacter()
    {
        ReadData();
        for (int i = 0; i < infos.Length; i++)
        {
            if (infos[i].name == name && infos[i].passWord == passWord)
            {
                // level, money and gold are parsed as int and the rest as float. A string that is
                // not a number throws FormatException.
                PlayerInfo._instance.InitPlayer(int.Parse(infos[i].level), float.Parse(infos[i].currentHP), float.Parse(infos[i].totalHP), float.Parse(infos[i].currentMP), float.Parse(infos[i].totalMP), float.Parse(infos[i].addPower), float.Parse(infos[i].totalPower), float.Parse(infos[i].currentExp), float.Parse(infos[i].nextLevelExp), int.Parse(infos[i].money), int.Parse(infos[i].gold),infos[i].backStory);
                break;
            }
        }
    }

    /// <summary>
    /// 保存角色
    /// </summary>
    public void SaveCharacter()
    {
        ReadData();
        for (int i = 0; i < infos.Length; i++)
        {
            if (infos[i].name == name && infos[i].passWord == passWord)
            {
                infos[i].level = PlayerInfo._instance.level.ToString();
                infos[i].currentHP = PlayerInfo._instance.currentHP.ToString();
                infos[i].totalHP = PlayerInfo._instance.totalHP.ToString();
                infos[i].currentMP = PlayerInfo._instance.currentMP.ToString();
                infos[i].totalMP = PlayerInfo._instance.totalMP.ToString();
                infos[i].addPower = PlayerInfo._instance.addPower.ToString();
                infos[i].totalPower = PlayerInfo._instance.totalPower.ToString();
                infos[i].currentExp = PlayerInfo._instance.currentExp.ToString();
                infos[i].nextLevelExp = PlayerInfo._instance.nextLevelExp.ToString();
                // The player's coin value is stored in the money field, which InitCharacter reads
                // back as money.
                infos[i].money = PlayerInfo._instance.coin.ToString();
                infos[i].gold = PlayerInfo._instance.gold.ToString();
                infos[i].backStory = PlayerInfo._instance.backStory;
                WriteData();
                break;
            }
        }
    }
}
