/*
 * Keeps the camera orbiting the object tagged Player, using a yaw and pitch read once from the
 * camera's starting rotation. The mouse wheel sets how far away the camera sits. LateUpdate
 * rebuilds the position every frame, after that frame's movement has run.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	public static CameraFollow  _instance;
	private Transform target;
	private float x = 0.0f;
	private float y = 0.0f;
	public float distance = 1f; //镜头距离物体的距离
	public float xSpeed = 250.0f;//物体水平移动速度
	public float ySpeed = 120.0f;//物体垂直 移动速度
	
	public float yMinLimit = 10f;//最小垂直角度
	public float yMaxLimit = 80f;//最大垂直角度
	
	public float scrollSpeed = 10.0f;


	void Awake()
	{

		_instance = this;

	}
	void Start () {
		target = GameObject.FindGameObjectWithTag ("Player").transform;
		//将摄像机的方向角度先保存下来
		Vector3 angles = transform.eulerAngles;
		
		x = angles.y;
		y = angles.x;
	}
	
	
	
	void LateUpdate () {
		if(target)
		{
			//方向的旋转角度
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			//方向缩放倍数
			distance -= Input.GetAxis("Mouse ScrollWheel") * scrollSpeed;
			// Scroll input is subtracted, so scrolling up moves the camera closer; e.g. distance 5
			// with a 0.1 wheel step and scrollSpeed 10 becomes 4. The result always stays between
			// 3 and 20.
			distance = Mathf.Clamp(distance, 3.0f, 20f);
			//位置
			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
			
			transform.position = position;

		}
	}
	

	//角度处理
	float ClampAngle (float angle, float min, float max)
	{
		// Wraps by 360 once, only past ±360, then clamps; e.g. 370 with 10..80 gives 10.
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
