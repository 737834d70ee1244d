/*
 * Loads dialog records from a JSON resource and plays one dialog in the dialog panel, one sentence
 * per click. ShowDialog splits the record's content at each | and shows the current sentence with
 * the NPC portrait. DialoagButton advances contentIndex and alternates the portraits. HideDialog
 * closes the panel, resets the index and completes a task that is in the ACCEPT state.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;

public class DialogData
{
    public int dialogID;           //对话ID
    public int dialogNpc;          //对话者NPC编号
    public string dialogContent;   //对话内容
}

public class DialogManager : MonoBehaviour
{
    public static DialogManager _instance;

    public string path = "Dialog";

    private Dictionary<int, DialogData> dialogDatas = new Dictionary<int, DialogData>();

    public UISprite player;  //头像
    public UISprite npc;     //剧中人物头像
    public UILabel content;//对话内容
    public GameObject dialog;  //对话框

    List<string> currentDialogContent; //对话行组
    int contentIndex; //当前对话句数
    NPCData currentNPCData;    //剧中人物的类型资料类
    DialogData currentDialogData;    //对话资料类

    private void Awake()
    {
        _instance = this;
    }
    private void Start()
    {
        LoadData();
    }

    //数据加载
    private void LoadData()
    {
        string data = Resources.Load(path).ToString();
        List<DialogData> list = JsonMapper.ToObject<List<DialogData>>(data);

        foreach(DialogData data1 in list)
        {
            // Dictionary.Add throws on a duplicate dialogID.
            dialogDatas.Add(data1.dialogID, data1);
        }
    }

    //数据的访问
    public DialogData GetData(int id)
    {
        if(dialogDatas.ContainsKey(id))
        {
            return dialogDatas[id];
        }
        return null;
    }

    //对话按竖线分句
    public void SplitDialogContent()
    {
        currentDialogContent = currentDialogData.dialogContent.Split('|').ToList();
    }

    //显示对话
    public void ShowDialog(int dialogID)
    {
        dialog.SetActive(true);
        currentDialogData = GetData(dialogID);
        SplitDialogContent();
        //根据NPC编码设置头像

        npc.spriteName = NPCManager._instance.GetData(currentDialogData.dialogNpc).npcIcon;
        //赋值第一句话
        content.text = currentDialogContent[contentIndex];
        //刚开始都是剧中人说话
        player.gameObject.SetActive(false);
    }

    //隐藏对话
    public void HideDialog()
    {
        dialog.SetActive(false);
        contentIndex = 0;
        // Closing a dialog completes the current task only when its state is ACCEPT.
        if (TaskManager._instance.GetCurrentTaskState() == TaskManager.TaskState.ACCEPT)
        {
            TaskManager._instance.CompleteTask();
        }
    }

    //对话框按钮点击  设置头像及其对话内容
    public void DialoagButton()
    {
        //跳转到下一句
        contentIndex++;

        //如果下一句不存在 隐藏对话窗口
        if (contentIndex > currentDialogContent.Count - 1)
        {
            HideDialog();
        }
        //将对话的句数除以2，余0时，为NPC头像显示 余1时为程序主角显示
        if (contentIndex % 2 == 0)
        {
            player.gameObject.SetActive(false);
            npc.gameObject.SetActive(true);
        }
        else
        {
            player.gameObject.SetActive(true);
            npc.gameObject.SetActive(false);
        }
        //设置对话内容
        content.text = currentDialogContent[contentIndex];
    }
}
