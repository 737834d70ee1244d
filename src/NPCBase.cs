/*
 * Makes an NPC turn toward the player while the player is inside its trigger collider, and
 * restores its starting rotation when the player leaves. The trigger handlers set isTrigger and
 * the player's transform, and Update reads them each frame through LookAtPlayer.
 */
using UnityEngine;

public class NPCBase : MonoBehaviour {

    public int id;   //编号
    Quaternion rotation; //记录该npc的重置旋转之前原有的旋转
    [HideInInspector]
    public bool isTrigger; //是否进入触发
    Transform player;  //程序主角   
    Vector3 targetPos;  //目标方向

    public virtual void Awake()
    {
         // The rotation recorded here is what OnTriggerExit restores.
         rotation = transform.rotation;
    }

    public virtual void Update()
    {
        LookAtPlayer();
    }

    //NPC注视
    public virtual void LookAtPlayer()
    {
        if (isTrigger)
        {
            targetPos = player.position;
            //注视的目标，不管主角升高还是降低，都只能保持x、z轴不变动
            //防止抖动，将目标物体的Y值调为和自身相同
            targetPos.y = transform.position.y;
            //方法：注视目标
            transform.LookAt(targetPos);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only colliders tagged Player start the facing behaviour.
        if (other.tag == "Player")
        {
            isTrigger = true;
            player = other.transform;
        }
    }

    //npc触发器退出时恢复原有旋转
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            player = null;
            isTrigger = false;
            transform.rotation = rotation; 
        }
    }
}
