using UnityEngine;

/// <summary>
/// LitJson fills this from the TaskTable JSON, so field names must match the JSON keys.
/// </summary>
public class TaskData : MonoBehaviour 
{
    // 任务ID
    public int taskID = 0;
    // 任务名
    public string taskName;
    // 任务内容
    public string taskContent;
    // 任务类型
    public int taskType = 0;
    // 任务参数1
    public int taskParm1 = 0;
    // 任务参数2
    public int taskParm2 = 0;
    // 任务下一个ID
    public int taskNext = 0;
    //任务奖励经验值
    public int taskExp = 0;
    //任务奖励金币
    public int taskGold = 0;
    // 任务奖励物品1
    public int taskItem1 = 0;
    // 任务奖励物品2
    public int taskItem2 = 0;
}
