/*
 * Checks NPCs and the task flow: NPCs turn to face the player inside their trigger, clicking the
 * task NPC through the main camera opens its dialog, and tasks are accepted, completed on dialog
 * close, paid on submit and cycled. BuildTalk sets up the town, managers, camera and NPC 2001 that
 * most tests share.
 */
using UnityEngine;
using Xunit;

public class TaskTests : SceneTest
{
    Town town;
    DialogManager dialogs;
    TaskUIManager taskUI;
    Camera cam;
    NPCBase npc;

    /// <summary>
    /// The yaw of 90 makes each NPC's resting forward +x, the direction the facing test expects
    /// back after exit.
    /// </summary>
    static T Npc<T>(Vector3 position, string tag = "Untagged") where T : NPCBase, new()
    {
        GameObject go = Inactive(typeof(T).Name, tag);
        go.transform.position = position;
        go.transform.rotation = Quaternion.Euler(0, 90, 0);
        go.AddComponent<BoxCollider>().isTrigger = true;
        T n = go.AddComponent<T>();
        go.SetActive(true);
        return n;
    }

    /// <summary>The town with the NPC, dialog and task managers, a main camera and NPC 2001 in front of it.</summary>
    void BuildTalk()
    {
        town = BuildTown();
        Make<NPCManager>();
        dialogs = Make<DialogManager>();
        taskUI = Make<TaskUIManager>();
        Make<TaskManager>();
        GameObject camera = Inactive("Camera", "MainCamera");
        // The camera at z −10 looks straight along +z at the NPC at z −5, so projecting the NPC's
        // position gives a point on it.
        camera.transform.position = new Vector3(0, 1, -10);
        cam = camera.AddComponent<Camera>();
        camera.SetActive(true);
        npc = Npc<NPCBase>(new Vector3(0, 1, -5), "NPC");
        npc.id = 2001;
        Step();
    }

    /// <summary>
    /// Holds the left button down for one frame at the given screen point, then releases it.
    /// </summary>
    static void Click(Vector3 screen)
    {
        Input.mousePosition = screen;
        Input.SetMouseButton(0, true);
        Step();
        Input.SetMouseButton(0, false);
    }

    [Fact]
    public void NpcsFaceThePlayerOnTheGroundWhileInsideTheirTriggerAndTurnBackAfter()
    {
        GameObject player = Inactive("Player", "Player");
        player.transform.position = new Vector3(3, 5, 4);
        Collider body = player.AddComponent<BoxCollider>();
        // A trigger from a non-player collider must leave NPCs facing +x.
        Collider other = Inactive("Enemy", "Enemy").AddComponent<BoxCollider>();
        player.SetActive(true);
        NPCBase[] npcs = { Npc<NPCBase>(Vector3.zero), Npc<NPCFire>(Vector3.zero), Npc<NPCGril>(Vector3.zero) };
        foreach (NPCBase n in npcs) n.SendMessage("OnTriggerEnter", other);
        Step();
        Assert.All(npcs, n => Assert.Equal(Vector3.right, n.transform.forward));
        foreach (NPCBase n in npcs) n.SendMessage("OnTriggerEnter", body);
        Step();
        // The player at (3, 5, 4) seen from the origin, with height dropped, gives the unit
        // direction (0.6, 0, 0.8).
        Assert.Equal(new Vector3(0.6f, 0, 0.8f), npcs[0].transform.forward);
        Assert.Equal(new Vector3(0.6f, 0, 0.8f), npcs[1].transform.forward);
        // NPCGril's own empty Update runs instead of NPCBase.Update.
        Assert.Equal(Vector3.right, npcs[2].transform.forward);
        foreach (NPCBase n in npcs) n.SendMessage("OnTriggerExit", body);
        Step();
        Assert.All(npcs, n => Assert.Equal(Vector3.right, n.transform.forward));
    }

    [Fact]
    public void ClickingTheTaskNpcOpensItsDialogWhoseButtonStepsThroughTheLines()
    {
        BuildTalk();
        // The NPC's screen point lets Click hit it through the camera.
        Vector3 onNpc = cam.WorldToScreenPoint(npc.transform.position);
        Click(onNpc);
        Assert.True(dialogs.dialog.activeSelf);
        Assert.Equal("npc01", dialogs.npc.spriteName);
        Assert.False(dialogs.player.gameObject.activeSelf);
        string[] lines = { "勇士，你终于来了！", "村长，出什么事了？", "村外的怪物越来越多了。", "交给我吧！" };
        Assert.Equal(lines[0], dialogs.content.text);
        // Each button press shows the next line and alternates the speaker: odd lines show the
        // player portrait, even lines the NPC.
        for (int i = 1; i < lines.Length; i++)
        {
            dialogs.DialoagButton();
            Assert.Equal(lines[i], dialogs.content.text);
            Assert.Equal(i % 2 == 1, dialogs.player.gameObject.activeSelf);
            Assert.Equal(i % 2 == 0, dialogs.npc.gameObject.activeSelf);
        }
        dialogs.DialoagButton();
        Assert.False(dialogs.dialog.activeSelf);
        // Once the task is accepted, clicking the NPC opens a different line.
        taskUI.AcceptTask();
        Click(onNpc);
        Assert.True(dialogs.dialog.activeSelf);
        Assert.Equal("怪物消灭了吗？", dialogs.content.text);
    }

    [Fact]
    public void AClickOnNothingOrOverTheInterfaceOpensNoDialog()
    {
        BuildTalk();
        // The screen corner hits no NPC, and clicks while the pointer is over the interface are
        // ignored too.
        Click(Vector3.zero);
        Assert.False(dialogs.dialog.activeSelf);
        UICamera.isOverUI = true;
        Click(cam.WorldToScreenPoint(npc.transform.position));
        Assert.False(dialogs.dialog.activeSelf);
    }

    [Fact]
    public void TasksCompleteWhenTheDialogClosesPayOnSubmitAndWrapAfterTheLast()
    {
        BuildTalk();
        Assert.Equal(new[] { "初入江湖", "消灭村外的怪物", "100", "500" },
            new[] { taskUI.name.text, taskUI.content.text, taskUI.exp.text, taskUI.gold.text });
        taskUI.AcceptTask();
        Assert.True(taskUI.submit.activeSelf);
        Assert.False(taskUI.accept.activeSelf);
        // Submitting before the dialog closes pays nothing and keeps the submit button up.
        taskUI.SubmitTask();
        Assert.Equal(1000, town.info.coin);
        Assert.True(taskUI.submit.activeSelf);
        dialogs.HideDialog();
        // After HideDialog the first task pays 500 gold and 100 exp and the panel moves to the
        // second task.
        taskUI.SubmitTask();
        Assert.Equal(1500, town.info.coin);
        Assert.Equal(100, town.info.currentExp);
        Assert.Equal("1500", town.bag.money.text);
        Assert.Equal(new[] { "除魔卫道", "200", "800" }, new[] { taskUI.name.text, taskUI.exp.text, taskUI.gold.text });
        Assert.True(taskUI.accept.activeSelf);
        Assert.False(taskUI.submit.activeSelf);
        taskUI.AcceptTask();
        dialogs.HideDialog();
        // The second task's 200 exp takes 300 past 160, giving level 2 with 140 left.
        taskUI.SubmitTask();
        Assert.Equal(2, town.info.level);
        Assert.Equal(140, town.info.currentExp);
        taskUI.AcceptTask();
        dialogs.HideDialog();
        // The third task brings coins to 3300 and level 3, and the panel wraps back to the first
        // task.
        taskUI.SubmitTask();
        Assert.Equal(3300, town.info.coin);
        Assert.Equal(3, town.info.level);
        Assert.Equal("初入江湖", taskUI.name.text);
    }
}
