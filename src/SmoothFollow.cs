using UnityEngine;

/// <summary>
/// Moves the camera smoothly to a point behind and above Target and turns it to look at Target.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
	public Transform Target;

	public float distance = 1.5f;
	public float height = 0.6f;
	public float damping = 5f;

	void LateUpdate ()
	{
		if(Target == null)
			return;

		// The ball rolls toward -z, so behind it is +z.
		Vector3 wantedPosition = Target.position + new Vector3(0, height, distance);

		transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);
		transform.LookAt(Target.position);
	}
}
