/*
 * Start, Update and the ball-tag collision branch all have empty bodies.
 */
using UnityEngine;

public class SkittleBihavior : MonoBehaviour 
{
	void Start () 
	{
	}

	void Update () 
	{
	
	
	}

	void OnCollisionEnter (Collision col)
	{
		if(col.gameObject.tag == "ball")
		{
		}
	}
}
