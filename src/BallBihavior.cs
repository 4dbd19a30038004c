/*
 * Drives one ball. Start hooks it to the PInput handler and hides its child arrow. ArrowOn and
 * ArrowOff set state 1 and 2. Sdvig slides it sideways before a throw. InputDirection launches it
 * on a strong enough forward swipe. From state 2 on, FixedUpdate destroys the ball once it falls
 * or stops.
 */
using UnityEngine;

public class BallBihavior : MonoBehaviour {

    private GameObject arrow;
    private int state = 0;
    private Vector3 vMem = new Vector3();
    private float spead = 0;
    public Texture[] tm;
    private Vector3 startPos = new Vector3();

	// Use this for initialization
	void Start () {
        Camera.main.GetComponent<SmoothFollow>().enabled = true;
        Debug.Log("Start");
        startPos = transform.position;
        InputBall ib = GameObject.Find("PInput").GetComponent<InputBall>();
        ib.isWork = true;
        ib.ball = this;

        // The first child is the aiming arrow, hidden until ArrowOn.
        arrow = transform.GetChild(0).gameObject;
        arrow.SetActive(false);
        arrow.transform.rotation = Quaternion.Euler(new Vector3(-90,0,0));
        vMem = transform.position;
        GetComponent<MeshRenderer>().material.mainTexture = tm[Random.Range(0, tm.Length)];

    }
	
	// Update is called once per frame
	void FixedUpdate () {
        Vector3 v0 = arrow.transform.rotation.eulerAngles;
        // Pins the arrow's X tilt at -90 while keeping its Y and Z rotation.
        arrow.transform.rotation = Quaternion.Euler(new Vector3(-90, v0.y, v0.z));          
        if (state == 2) {
            // Distance per fixed step times 100, so a value below 1 means under 0.01 units moved.
            spead = Vector3.Distance(transform.position, vMem)*100;
            vMem = transform.position;
            if (transform.position.y < -1f || spead<1) {
                this.gameObject.hideFlags = HideFlags.DontSave;
                Debug.Log("Destroy Self");
                Destroy(this.gameObject);
            }
        }
	}

    public void ArrowOn() {
        Debug.Log("ArrowOn");
        arrow.SetActive(true);
        state = 1;
    }

    public void ArrowOff() {
        Debug.Log("ArrowOff");
        arrow.SetActive(false);
        state = 2;
    }

    public void StartSdvig() {
        startPos = transform.position;
    }

    public void Sdvig(float x) {
        // An offset of x = 100 moves the ball 0.3 from the StartSdvig position, with X then
        // clamped to [-0.5, 0.5].
        Vector3 vt = startPos + new Vector3(x * 0.003f, 0,0);
        transform.position = new Vector3(Mathf.Clamp(vt.x, -0.5f, 0.5f), 0.08999947f, -1.17f);
    }

    public void InputDirection(Vector3 dir) {
        Vector3 power = dir * 0.03f;
        // For example, dir (0, 100) gives force (0, 0, -3), with magnitude 3 and z below -1, so it
        // launches.
        Vector3 force = new Vector3(-power.x, 0, -power.y);
        Debug.Log(force);
        if (force.magnitude > 2f) {
            if (force.z < -1f) {
                rigidbody.AddForce(force, ForceMode.VelocityChange);
                Camera.main.GetComponent<SmoothFollow>().enabled = true;
                GameBihavior.instance.state = 3;
                GameObject.Find("PInput").GetComponent<InputBall>().isWork = false;
            }
        }
    }
}
