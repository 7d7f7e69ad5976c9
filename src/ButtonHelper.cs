/*
 * Widens the ball to 1.16 on x while a tk2d button is held, and restores normal scale on release
 * or when enabled, through BallContoller's target scale.
 */
using UnityEngine;

public class ButtonHelper : MonoBehaviour {

	public tk2dButton button;
	public BallContoller ballContoller;
	
	void OnEnable(){
		button.ButtonDownEvent += ButtonDown;
		button.ButtonUpEvent += ButtonUp;
		ballContoller.SetTargetScale (Vector3.one);
	}

	void OnDisable(){
		button.ButtonDownEvent -= ButtonDown;
		button.ButtonUpEvent -= ButtonUp;
	}
	
	public void ButtonDown(tk2dButton sourceButton){
		ballContoller.SetTargetScale (new Vector3(1.16f,1f,1f));
	}
	
	public void ButtonUp(tk2dButton sourceButton){
		ballContoller.SetTargetScale (Vector3.one);
	}
}
