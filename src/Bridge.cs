/*
 * Shows the red and blue bridges when Manager.showBridge is raised. After Manager.bridgeTime
 * seconds it starts the warning on both animators, and two seconds later it hides the bridges and
 * clears the Manager flags.
 */
using UnityEngine;

public class Bridge : MonoBehaviour {

	public Material redbrickMaterial,bluePlatformMaterial;

	Animator animBlue,animRed;
	GameObject bridgeRed,bridgeBlue;

	// Use this for initialization
	void Start () {
		// The bridges are found before they are deactivated, because GameObject.Find skips
		// inactive objects.
		bridgeRed = GameObject.Find ("bridgeRed");
		bridgeBlue = GameObject.Find ("bridgeBlue");
		redbrickMaterial.color = Color.white;
		animBlue = bridgeBlue.GetComponent<Animator> ();
		animRed = bridgeRed.GetComponent<Animator> ();
		bridgeBlue.SetActive (false);
		bridgeRed.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		if (Manager.showBridge) {
			// Checking whether the bridge is active means the timer is scheduled only once per
			// showing.
			if (!bridgeRed.activeSelf) {
				bridgeRed.SetActive (true);
				bridgeBlue.SetActive (true);
				Invoke ("warnBridge", Manager.bridgeTime);
			}
		}
	}

	void warnBridge(){
		animBlue.SetInteger ("warn", 1);
		animRed.SetInteger ("warn", 1);
		Invoke ("stopBridge", 2f);
	}

	void stopBridge(){
		Manager.showBridge = false;
		Manager.bridgeActive = false;
		animBlue.SetInteger ("warn", 0);
		animRed.SetInteger ("warn", 0);
		bridgeBlue.SetActive (false);
		bridgeRed.SetActive (false);
	}
}
