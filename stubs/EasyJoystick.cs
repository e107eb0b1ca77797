// Stand-in for the EasyJoystick virtual joystick asset (not its code): reads the "Horizontal" and
// "Vertical" axes as the stick and raises its move events.
using UnityEngine;

public class MovingJoystick {
	public string joystickName;
	public Vector2 joystickAxis;
}

public class EasyJoystick : MonoBehaviour {
	public delegate void JoystickMoveHandler (MovingJoystick move);
	public delegate void JoystickMoveEndHandler (MovingJoystick move);
	public static event JoystickMoveHandler On_JoystickMove;
	public static event JoystickMoveEndHandler On_JoystickMoveEnd;

	public string joystickName = "Movejoystick";
	bool moving;

	void Update () {
		MovingJoystick move = new MovingJoystick { joystickName = joystickName, joystickAxis = new Vector2 (Input.GetAxis ("Horizontal"), Input.GetAxis ("Vertical")) };
		if (move.joystickAxis.x != 0 || move.joystickAxis.y != 0) {
			moving = true;
			if (On_JoystickMove != null) On_JoystickMove (move);
		} else if (moving) {
			moving = false;
			if (On_JoystickMoveEnd != null) On_JoystickMoveEnd (move);
		}
	}
}
