using UnityEngine;

public class AutoCamPos : MonoBehaviour {

    public GameObject ball;
    public static AutoCamPos instance; 

	// Use this for initialization
	void Start () {
        instance = this;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        if (ball != null) {
            Vector3 vb = ball.transform.position;
            Vector3 vc = transform.position;
            // Copies only the ball's x and z, so the camera keeps its own height.
            transform.position = new Vector3(vb.x, vc.y, vb.z);
        }
	}



 
}
