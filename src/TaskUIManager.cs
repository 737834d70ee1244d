/*
 * Shows the current task's name, text and rewards, swaps the accept and submit buttons, and
 * forwards those button clicks to TaskManager.
 */
using UnityEngine;

// 任务UI控制
public class TaskUIManager: MonoBehaviour 
{  
    public UILabel name;
    public UILabel content;
    public UILabel exp;
    public UILabel gold;
    // 接受任务按钮
    public GameObject accept;
    // 提交任务按钮
    public GameObject submit;

    public static TaskUIManager _instance;

    void Awake()
    {
        _instance = this;
    }

    public void SetTaskUI(string name,string content,string exp,string gold)
    {
        this.name.text = name;
        this.content.text = content;
        this.exp.text = exp;
        this.gold.text = gold;
    }

    // 出现接取按钮
    public void AppearAccept() 
    {
        accept.SetActive(true);
        submit.SetActive(false);
    }
    // 出现提交按钮
    public void AppearSubmit()
    {
        accept.SetActive(false);
        submit.SetActive(true);
    }

    // 接取 提交按钮
    public void AcceptTask() 
    {
        TaskManager._instance.AcceptTask();
        // After accepting, only the submit button is shown.
        AppearSubmit();
    }
    public void SubmitTask() 
    {
        // Submitting is refused while the task is only accepted; it goes ahead once the state has
        // left ACCEPT, for example after CompleteTask.
        if (TaskManager._instance.GetCurrentTaskState() == TaskManager.TaskState.ACCEPT) {
            return;
        } 
        TaskManager._instance.SubmitTask();
        AppearAccept();
    }
}
