using UnityEngine;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown ("space")) {
            // Velocity is cleared first so each space press gives the same push, whatever the
            // current motion.
            this.transform.GetComponent<Rigidbody> ().velocity = Vector3.zero;
			this.transform.GetComponent<Rigidbody> ().AddForce (this.transform.forward * 200);
		}
	}
}
