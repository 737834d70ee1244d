/*
 * While this widget is pressed, turns the first touch into a virtual-stick reading and publishes
 * it in the static x and y for other code to read.
 */
using UnityEngine;

public class Joy : MonoBehaviour {
	public UISprite button;
	private bool press;
	public static float x;
	public static float y;
	void Start () {
	
	}

	void Update () {
		if(press && Input.touchCount>0){
			Vector2 touchPos = Input.GetTouch(0).position;	
			// The touch is taken relative to screen point (110,110) and capped at radius 90; e.g.
			// a touch at (200,110) gives (90,0), so x is 90/84, about 1.07.
			touchPos -= new Vector2(110,110);
			if(Vector2.Distance(Vector2.zero,touchPos) > 90){
				
				touchPos = touchPos.normalized * 90;
				
				button.transform.localPosition = touchPos;
			}else{
				button.transform.localPosition = touchPos;
			}
			x = touchPos.x / 84;
			y = touchPos.y / 84;
			
		}
	}

	void OnPress(bool press){
		this.press = press;
		// Releasing recentres the knob and zeroes both axes, so readers stop moving.
		if(!press){
			button.transform.localPosition = Vector3.zero;
			x = 0;
			y = 0;
			
		}
	}
}
