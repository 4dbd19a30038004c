/*
 * Turns a press, drag and release into ball input. While the press is held, mostly horizontal
 * drags go to Sdvig as the negated x offset from the press point. On release the raw screen delta
 * goes to InputDirection. Both happen only when isWork is set.
 */
using UnityEngine;

public class InputBall : MonoBehaviour
{
	public BallBihavior ball;

	[HideInInspector]
	public bool isWork;

	private bool isDown;
	private Vector3 oldPos;

	private void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			Application.Quit();
		}
		
		if (isDown)
		{
			Vector3 newPos = Input.mousePosition - oldPos;

			Vector3 pos = new Vector3(-newPos.x, 0, -newPos.y);

			if (Mathf.Abs(pos.z) < Mathf.Abs(pos.x) && isWork)
			{
				ball.Sdvig(pos.x);
			}
		}
	}

	public void OnDown()
	{
		ball.StartSdvig();

		oldPos = Input.mousePosition;
		isDown = true;
	}

	public void OnUp()
	{
		if (isDown)
		{
			InputSend();
		}
		isDown = false;
	}

	public void OnExit()
	{
		OnUp();
	}

	private void InputSend()
	{
		if (isWork)
		{
			Vector3 input = Input.mousePosition - oldPos;

			ball.InputDirection(input);
		}
	}
}
