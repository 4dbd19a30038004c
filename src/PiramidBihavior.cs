/*
 * Holds the pins as children of one object. Check destroys and counts each child tilted more than
 * 40 degrees from the parent or below y -2, and turns the rest back to the parent's rotation.
 */
using UnityEngine;

public class PiramidBihavior : MonoBehaviour
{
	public static PiramidBihavior instance;

	float soundPause;

	void Start () 
	{
		instance = this;		
	}
	void FixedUpdate () 
	{
		if(soundPause > 0)
			soundPause -= Time.deltaTime;

	}

	public int Check ()
	{
		int count = 0;

		for(int i = 0; i < transform.childCount; i ++)
		{
			GameObject go = transform.GetChild(i).gameObject;

			float angle = Quaternion.Angle(transform.rotation, go.transform.rotation);

			if(angle > 40f | go.transform.position.y < -2f)
			{
				count ++;

				// Destroy takes effect after the frame, so Count right after Check still includes
				// the removed pins.
				Destroy(go);
			}
			else
			{
				go.transform.rotation = transform.rotation;
			}
		}

		return count;
	}

	public int Count ()
	{
		return transform.childCount;
	}
}
