/*
 * Centers the camera on the target every frame at a fixed depth and zooms its orthographic view
 * with the target's height, clamped to 3–10.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	public GameObject target;
	float range = -10;
	private void Update () {
		transform.position = new Vector3(target.transform.position.x, target.transform.position.y, range);
		// A height of 6 gives size 6, and 12 gives 10.
		if(target.transform.position.y < 10 && target.transform.position.y > 3) {
			Camera.mainCamera.orthographicSize = target.transform.position.y;
		} else if(target.transform.position.y >= 10) {
			Camera.mainCamera.orthographicSize = 10;
		} else {
			Camera.mainCamera.orthographicSize = 3;
		}
	}
}
