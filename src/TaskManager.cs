/*
 * Loads the task table, tracks the current task and its state, and pays out rewards. Awake parses
 * the TaskTable JSON into a dictionary keyed by taskID, and Start shows task 0 through
 * TaskUIManager. Accept, complete and submit move the state from UNACCEPT to ACCEPT to COMPLETE
 * and back. SubmitTask adds the reward experience and gold to PlayerInfo, refreshes the experience
 * bar and moves to the next task, wrapping to the first after the last.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class TaskManager : MonoBehaviour 
{
    public static TaskManager _instance;
    // 任务状态
    public enum TaskState
    {
        UNACCEPT,
        ACCEPT,
        COMPLETE,
    };

    // 加载数据
    public string path = "TaskTable";
    // 任务数据
    private Dictionary<int, TaskData> taskDatas = new Dictionary<int, TaskData>();
    // 当前任务编号
    public int currentTask = 0;
    // 任务状态
    private TaskState taskState = TaskState.UNACCEPT;


    // 将数据更新到任务数据表中 并将对象引用缓存到singleton中
    void Awake()
    {
        _instance = this;
        // Loading in Awake fills the table before any Start method can ask for task data.
        LoadData();
    }

    void Start()
    {
        // Called from Start because TaskUIManager sets its instance in Awake, and Unity runs every
        // active object's Awake before any Start.
        SetTaskUI(0);
    }

    // 将数据更新到任务数据表中
    private void LoadData()
    {
        string jsonStr = Resources.Load(path).ToString();
        List<TaskData> list = JsonMapper.ToObject<List<TaskData>>(jsonStr);
        foreach (TaskData data in list) {
            // A repeated taskID makes Add throw, so IDs must be unique.
            taskDatas.Add(data.taskID, data);
        }
    }

    public TaskData GetData(int id) {
        if (taskDatas.ContainsKey(id)) {
            return taskDatas[id];
        }
        return null;
    }

    // 获取当前任务数据
    public TaskData GetCurrentTaskData()
    {
        if (taskDatas.ContainsKey(currentTask)) {
            return taskDatas[currentTask];
        }
        return null;
    }

    // 提供三个方法改变任务当前状态
    public void AcceptTask()
    {
        taskState = TaskState.ACCEPT;
    }

    public void CompleteTask()
    {
        taskState = TaskState.COMPLETE;
    }

    public void SubmitTask()
    {
        taskState = TaskState.UNACCEPT;
        TaskData data = GetCurrentTaskData();
        // 更改经验值和金币数
        PlayerInfo._instance.UpdatecurrentExp(data.taskExp);
        // Runs after UpdatecurrentExp so the bar reads the updated experience values.
        ContainerBottom._instance.SetExpSlider(PlayerInfo._instance.currentExp, PlayerInfo._instance.nextLevelExp);
        PlayerInfo._instance.UpdateMoney(data.taskGold);
        // 取下一个任务
        currentTask++;
        // Wraps to the first task, e.g. with 3 tasks 2 becomes 3 % 3 = 0; SetTaskUI then looks
        // this number up as a key, so task IDs are expected to run from 0 to Count - 1.
        currentTask %= taskDatas.Count;
        SetTaskUI(currentTask);
    }

    public TaskState GetCurrentTaskState()
    {
        return taskState;
    }

    // 设置ui
    public void SetTaskUI(int currentTask)
    {        
       // Uses the dictionary indexer directly, so an ID with no entry throws instead of returning
       // null.
       TaskUIManager._instance.SetTaskUI(taskDatas[currentTask].taskName, taskDatas[currentTask].taskContent, taskDatas[currentTask].taskExp + string.Empty, taskDatas[currentTask].taskGold + string.Empty);
    }
}
