/*
 * Spins the sun about world Z while the day/night cycle is on, at double speed between 105 and 255
 * degrees, and resets it otherwise.
 */
using UnityEngine;

public class SunRotation : MonoBehaviour {
	public CameraControl mainScript;
	void Start () {
	}
	void Update () {
		if (mainScript.sunRotationOn) {
			float rot = 10.0f;
			if (transform.localEulerAngles.z > 105) {
				if (transform.localEulerAngles.z < 255) {
					rot *= 2.0f;
				}
			}
			transform.Rotate(0.0f, 0.0f, rot * Time.deltaTime, Space.World);
		} else {
			transform.localEulerAngles = Vector3.zero;
		}
	}
}
