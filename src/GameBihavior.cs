/*
 * Runs each throw of a ball-rolling game as a state machine stepped in FixedUpdate. State 0 spawns
 * a ball and resets the table, and state 1 waits until state1 becomes 2. State 2 launches the
 * ball, state 3 follows it until it leaves the lane, and state 4 waits two seconds and hands
 * scoring to ZebraBihavior. State 5 eases the camera to camPos1. ZebraBihavior calls Restart for
 * the next throw and End when play finishes, and End and ReChemp keep the best total in
 * PlayerPrefs under "chemp".
 */
using UnityEngine;
using UnityEngine.UI;

public class GameBihavior : MonoBehaviour
{
	/// <summary>
	/// The value 6 matches no branch in FixedUpdate, so nothing happens until Restart or SetState
	/// changes it.
	/// </summary>
	public int state = 6;

	[SerializeField] private MoveAnimation tableAnimation;

	public GameObject tutorialPanel;

	[SerializeField] private Text scoreText;
	public GameObject camPos1;

	public Transform ballPos;
	public GameObject ballPref;
	public int state1;

	private RaycastHit rHit;
	private GameObject ball;
	private Vector3 vPos;
	private Vector3 vMem;

	public int currAttempt;

	float spead;
	float speadK;
	bool f = false;

	float pause;

	float camLerp;

	int chempCount;

    Quaternion qMem;

	public static GameBihavior instance;

	void Start ()
	{
		ball = GameObject.FindGameObjectWithTag("ball");

		instance = this;

		chempCount = PlayerPrefs.GetInt("chemp");
	}

	public void ExitGame()
	{
		Application.LoadLevel(0);
	}

	void FixedUpdate ()
	{
		// The branches are separate ifs, so a branch that sets the next state lets that state's
		// branch run in the same step; state 0, for example, goes straight on into state 1.
		if(state == 0)
		{
			if(ball != null)
				Destroy(ball);

			ball = Instantiate(ballPref, ballPos.transform.position, ballPos.rotation) as GameObject;

			vPos = ball.transform.position;

			state = 1;

			AutoCamPos.instance.ball = ball;

			Camera.main.GetComponent<SmoothFollow>().Target = AutoCamPos.instance.transform;
			
			tableAnimation.MoveToStart();

			currAttempt ++;
		}
		if (state == 1)
		{
			if (Input.GetMouseButton (0)) 
			{

			}
			if(state1 == 2)
			{
				state1 = 0;
				state = 2;
				f = false;
			}
		}
		if (state == 2)
		{			
			ball.transform.LookAt(vPos);

			spead = Vector3.Distance(ball.transform.position, ballPos.position);

			spead *= 1.3f;
			print (spead);

			ball.rigidbody.isKinematic = false;

			// Speed is the ball's distance from ballPos times 1.3. The resulting xf is capped at
			// 5, and below 2 the ball goes back to ballPos in state 1. A value from 2 to 2.5 is
			// raised to 2.5, so an xf of 2.2 gives a velocity change of 2.5 × 1.5 = 3.75 along
			// -forward.
			float xf = (spead / speadK) * 2f;

			if(xf > 5f)
				xf = 5f;

			if(xf < 2f)
				{
				ball.transform.position = ballPos.position;
				state = 1;
				spead = 0;
				speadK = 0;
			}
			else
			{
				if(xf < 2.5f)
					xf = 2.5f;
					
				ball.rigidbody.AddForce(ball.transform.forward * (-xf * 1.5f), ForceMode.VelocityChange);

				ball.GetComponent<BallBihavior>().ArrowOn();

				Camera.main.GetComponent<SmoothFollow>().enabled = true;

				state = 3;
			}
		}

		if(state == 3)
		{
			// The throw counts as over once the ball is past z -13 or more than 0.7 from x = 0.
			if(ball.transform.position.z < -13f || Mathf.Abs(ball.transform.position.x) > 0.7f)
			{
				Camera.main.GetComponent<SmoothFollow>().enabled = false;

				ball.GetComponent<BallBihavior>().ArrowOff();

				state = 4;
			}
		}

		if(state == 4)
		{
			if(pause > 2f)
			{
				state = 5;

				vMem = Camera.main.transform.position;
				qMem = Camera.main.transform.rotation;

				camLerp = 0;
				pause = 0;

				ZebraBihavior.instance.Work();
			}
			else
			{
				pause += Time.deltaTime;
			}
		}

		if(state == 5)
		{
		
            Camera.main.transform.position = Vector3.Lerp(vMem, camPos1.transform.position, camLerp);
            Camera.main.transform.rotation = Quaternion.Lerp(qMem, camPos1.transform.rotation, camLerp);

			// Lerp clamps its factor, so after 200 steps the camera stays at camPos1.
			camLerp += 0.005f;
			
			if(camLerp >= 1f)
			{
			}
		}
	}

	public void Restart ()
	{
		Debug.Log("Restart");

		state = 0;
	}

	public void ReChemp(int curr)
	{
		if(curr > chempCount)
		 {
			PlayerPrefs.SetInt("chemp", curr);
			chempCount = curr;
		 }
	}

	/// <summary>
	/// The total is stored under "chemp" only when it beats the best kept so far.
	/// </summary>
	public void End (int curr)
	{
		scoreText.text = TabloStorage.instance.textChemp.text;
		scoreText.transform.parent.gameObject.SetActive(true);

		if(curr > chempCount)
		{
			PlayerPrefs.SetInt("chemp", curr);
			chempCount = curr;
		}
		else
		{
		}		
	}

	public void SetState( int newState ) {
		state = newState;
	}
}
