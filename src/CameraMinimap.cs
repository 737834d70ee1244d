/*
 * Moves the minimap camera to follow the Player-tagged object at a fixed offset every frame. It
 * wires the minimap plus and reduce buttons to zoom by changing the camera's orthographic size
 * within a bounded range. The player and camera references are looked up once in Start and are
 * reused by every later call.
 */
using UnityEngine;

public class CameraMinimap : MonoBehaviour 
{
    //已选择人物对象
    private Transform player;
    
    // 目标世界坐标
    private Vector3 target;
    // 相机
    private Camera camera;
    // 缩放步长
    public float step = 0.1f;
    // 偏移量
    public Vector3 pos = new Vector3(0, 1, 0);
    
    
    // Use this for initialization
    void Start  ()
    {
        // Start needs one object each tagged Player, MiniMapPlus and MiniMapReduce in the scene,
        // or the lookups here fail.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        camera = GetComponent<Camera>();

        // 绑定小地图加号按钮的事件
        GameObject.FindGameObjectWithTag("MiniMapPlus").GetComponent<UIButton>().onClick.Add(new EventDelegate(Plus));
        GameObject.FindGameObjectWithTag("MiniMapReduce").GetComponent<UIButton>().onClick.Add(new EventDelegate(Reduce));
    }
    
    // Update is called once per frame
    void Update() 
    {
        FollowTarget();
    }

    public void FollowTarget() 
    {
        if (player != null) {
            // The offset is added in world space, so with pos (0, 1, 0) the camera sits one unit
            // above the player whichever way the player faces.
            target = player.transform.position + pos;
            transform.position = target;
        }
    }
    
    public void Reduce()
    {
        // The bound is checked before stepping, so the size can pass it by up to one step, e.g.
        // 8.95 + 0.1 = 9.05, after which this button does nothing more.
        if (camera.orthographicSize < 9) {
            camera.orthographicSize += step;
        }
    }

    public void Plus() 
    {
        // A smaller orthographic size shows less area, so this zooms in, stopping once the size is
        // no longer above 4.
        if (camera.orthographicSize > 4) {
            camera.orthographicSize -= step;
        }
    }
}
