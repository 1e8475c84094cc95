/*
 * Each frame, converts the screen corners and centre to world points with mCamera and places each
 * assigned HUD transform a fixed world-unit offset inside the edges. leftHud mirrors the right
 * edge, so it sits 2 units from the left edge only when the view is centred on x 0. rightBottomHud
 * alone is set through localPosition.
 */
using UnityEngine;

public class HudPosition : MonoBehaviour {

	Vector3 cornerUpRight, cornerDownLeft, middlePoint, position;

	public Camera mCamera;

	public Transform leftHud, middleHud, rightHud, rightBottomHud, leftBottomHud;

	void Update(){
		cornerDownLeft = mCamera.ScreenToWorldPoint(new Vector3(0,0,0));
		cornerUpRight = mCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height,0));
		middlePoint = mCamera.ScreenToWorldPoint(new Vector3 (Screen.width / 2, Screen.height / 2,0));

		if(middleHud != null){
			position = new Vector3(middlePoint.x, cornerUpRight.y - 0.5f, 0);
			middleHud.position = position;
		}

		if(rightHud != null){
			position = new Vector3(cornerUpRight.x - 0.75f, cornerUpRight.y - 0.55f, 0);
			rightHud.position = position;
		}

		if(leftHud != null){
			position = new Vector3(-cornerUpRight.x + 2f, cornerUpRight.y - 0.5f, 0);
			leftHud.position = position;
		}

		if(rightBottomHud != null){
			position = new Vector3(-cornerDownLeft.x - 1, cornerDownLeft.y + 0.6f, 0);
			rightBottomHud.localPosition = position;
		}

		if(leftBottomHud != null){
			position = new Vector3(cornerDownLeft.x + 1, cornerDownLeft.y + 0.6f, 0);
			leftBottomHud.position = position;
		}
	}
}
