/*
 * Slides the ground along x under the target, pinned at y and z zero.
 */
using UnityEngine;

public class GroundFollow : MonoBehaviour {
	public GameObject target;

	private void Update () {
		transform.position = new Vector3 (target.transform.position.x, 0, 0);
	}
}
