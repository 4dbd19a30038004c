/*
 * Every pause seconds, moves the object back along Z by offset, or snaps Z to 0 once it reaches
 * -15.
 */
using UnityEngine;

public class EffectBihavior : MonoBehaviour {

    public float offset = 0;
    public float pause = 0;
    private float pause1 = 0;
    private int state = 0;
    private MeshRenderer mr;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        if (state == 0) {
            pause1 = 0;
            state = 1;
        }

        if (state == 1) {
            if (pause1 < pause) {
                pause1 += Time.deltaTime;
            }
            else {
                state = 2;
            }
        }

        if (state == 2) {
            if (transform.position.z > -15) {
                transform.Translate(0, 0, -offset);
            }
            else {
                Vector3 vt = transform.position;
                transform.position = new Vector3(vt.x,vt.y,0);
            }
            // Going back to state 0 restarts the timer, which repeats the cycle indefinitely.
            state = 0;
        }
	}
}
