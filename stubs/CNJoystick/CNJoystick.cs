// Stand-in for the CNJoystick on-screen joystick: follows the first touch that begins in the left half
// of the screen, relative to where it began, a fifth of the screen height being full tilt.
using System;
using UnityEngine;

public delegate void JoystickMoveEventHandler(Vector3 relativeVector);

public delegate void FingerLiftedEventHandler();

public class CNJoystick : MonoBehaviour {
	public event JoystickMoveEventHandler JoystickMovedEvent;
	public event FingerLiftedEventHandler FingerLiftedEvent;
	int finger = -1;
	Vector2 start;

	void Update() {
		foreach (Touch t in Input.touches) {
			if (finger < 0 && t.phase == TouchPhase.Began && t.position.x < Screen.width / 2) {
				finger = t.fingerId;
				start = t.position;
			} else if (t.fingerId != finger) {
				continue;
			} else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
				finger = -1;
				if (FingerLiftedEvent != null) { FingerLiftedEvent(); }
			} else if (t.phase != TouchPhase.Began) {
				Vector3 r = new Vector3(t.position.x - start.x, t.position.y - start.y, 0) * (5f / Screen.height);
				if (r.sqrMagnitude > 1) { r = r * (float)(1 / Math.Sqrt(r.sqrMagnitude)); }
				if (JoystickMovedEvent != null) { JoystickMovedEvent(r); }
			}
		}
	}
}
