/*
 * Each frame turns the object to face the main camera, keeping only the yaw, turned 180 degrees.
 */
using UnityEngine;

public class LookAtCam : MonoBehaviour {

	void Update () {
		transform.LookAt (Camera.main.transform);
		transform.localEulerAngles = new Vector3 (0, transform.localEulerAngles.y+180, 0);
	}
}
