using UnityEngine;

/// <summary>
/// NPC entry. npcIcon is shown as the speaker's portrait in dialogs.
/// </summary>
public class NPCData
{
    public int npcID;     //NPC编号
    public int npcType;  //NPC类型  1.任务NPC 2.商店 3.功能
    public string npcIcon;   //NPC头像显示
    public string npcName;   //NPC名字
}
