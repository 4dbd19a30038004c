/*
 * Scores a throw once GameBihavior calls Work. It moves down 0.005 per step to y 0.1, waits a
 * second, counts the pins Check knocked down and writes them to the scoreboard. After 20 throws it
 * calls End; otherwise it rises back to y 0.8 and calls Restart for the next ball.
 */
using UnityEngine;

public class ZebraBihavior : MonoBehaviour 
{
	public GameObject prefPiramida;

	private GameObject zebra;
	private GameObject piramida;

	private Vector3 pirPos;
	private Quaternion pirRot;

	public static ZebraBihavior instance;

	int state;

	int summ;

	bool up;
	bool down;

	float pause;

	int attempt;

	int attemptCount;

	void Start () 
	{
		instance = this;

		zebra = GameObject.FindGameObjectWithTag("zebra");
		piramida = GameObject.FindGameObjectWithTag("piramida");
	}

	void FixedUpdate () 
	{
		if(state == 1)
		{
			if(transform.position.y > 0.1f)
			{
				transform.Translate(0,-0.005f,0);
			
			}
			else
			{
				state = 2;
			}
		}

		if(state == 2)
		{
			if(pause < 1f)
			{
				pause += Time.deltaTime;
			}
			else
			{
				pause = 0;

				attempt = GameBihavior.instance.currAttempt;

				int count = PiramidBihavior.instance.Check();

				// Count still includes the pins Check just destroyed, so the difference is the
				// number of pins left standing. The pyramid is rebuilt 0.2 s later at the same
				// pose when none stand or the attempt is even. With 10 pins and 4 down, 6 remain,
				// so an odd attempt keeps the pyramid.
				if(PiramidBihavior.instance.Count() - count == 0 ||  (attempt % 2) == 0)
				{
					GameObject go = PiramidBihavior.instance.gameObject;

					pirPos = go.transform.position;
					pirRot = go.transform.rotation;

					Destroy(go);

					Invoke("Create", 0.2f);

					print("count " + (PiramidBihavior.instance.Count() - count).ToString() +" atmp " + attempt.ToString());
				}
				if(PiramidBihavior.instance.Count() == 0)
				{
				}

				if(count == 0)
				 {
			 	 }
				
				summ += count;

				if((attempt % 2) == 0)
				{
					// Odd attempts fill c1 and even ones c2, in column attemptCount / 2, so
					// attempt counts 4 and 5 both write to column 2; a count of zero shows as "-".
					TabloStorage.instance.c2[attemptCount/2].text = count == 0 ? "-" : count.ToString();
				}
				else
				{
					TabloStorage.instance.c1[attemptCount/2].text = count == 0 ? "-" : count.ToString();
				}

				TabloStorage.instance.sums[attemptCount/2].text = summ.ToString();

				TabloStorage.instance.textChemp.text = summ.ToString();
				
				attemptCount ++;

				if(attemptCount == 20)
				{
					GameBihavior.instance.End(summ);

					state = -1;
				}
				else
				{
					TabloStorage.instance.GetComponent<MoveAnimation>().MoveToEnd();

					state = 3;
				}
			}
		}

		if(state == 3)
		{
			if(transform.position.y < 0.8f)
			{
				transform.Translate(0,0.005f,0);
			}
			else
			{
				down = false;
				state = 0;

				GameBihavior.instance.Restart();
			}
		}
	}
	
	public void Create ()
	{
		Instantiate(prefPiramida, pirPos, pirRot);
	}
	
	public void Work ()
	{
		state = 1;
	}
}
