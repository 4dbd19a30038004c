/*
 * Eases the local position toward startPosition or endPosition, chosen by MoveToStart or
 * MoveToEnd, closing a deltaTime × speed share of the gap each frame and stopping once within 0.1.
 */
using UnityEngine;

public class MoveAnimation : MonoBehaviour 
{
	[SerializeField]
	private Vector3 startPosition;	
	
	[SerializeField]
	private Vector3 endPosition;
	
	[SerializeField]
	private float speed;
	
	[SerializeField]
	private bool isStarted;
	
	/// <summary>
	/// Hides the inherited transform property; Start fills it before any Update.
	/// </summary>
	private Transform transform;
	private Vector3 posToMove;
	
	private void Start () 
	{
		transform = GetComponent<Transform>();
	}
	
	private void Update () 
	{
		if(isStarted)
	 	{
			transform.localPosition = Vector3.Lerp(transform.localPosition, posToMove, 
			    		Time.deltaTime * speed);
			if((transform.localPosition - posToMove).magnitude <= 0.1f)
			{
				isStarted = false;
			}
	  	}	
	}

	public void MoveToEnd()
	{
		posToMove = endPosition;
		isStarted = true;
	}
	
	public void MoveToStart()
	{
		posToMove = startPosition;
		isStarted = true;
	}
}
