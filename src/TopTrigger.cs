/*
 * Tracks, through static Manager flags, whether each ball is inside this pass trigger: entering
 * sets the ball's flag and leaving clears it.
 */
using UnityEngine;

public class TopTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter (Collider other)
	{

		
		if (other.gameObject.tag == "PlayerRight") {
            // A holeBrickPass tag on this object selects the hole-brick flag, and any other tag
            // selects the hurdle flag.
            if (this.gameObject.tag == "holeBrickPass")
            {
				Manager.holeBrickRightPassed=true;
			}else {
				Manager.hurdleRightPassed=true;
			}
		} else if (other.gameObject.tag == "PlayerLeft") {
            if (this.gameObject.tag == "holeBrickPass")
            {
				Manager.holeBrickLeftPassed=true;
			}else {
				Manager.hurdleLeftPassed=true;
			}
		}
	}

	void OnTriggerExit (Collider other)
	{

		// Exit clears the same flag Enter set, so each flag stays true only while its ball
		// overlaps.
		if (other.gameObject.tag == "PlayerRight") {
            if (this.gameObject.tag == "holeBrickPass")
            {
				Manager.holeBrickRightPassed=false;
			}else {
				Manager.hurdleRightPassed=false;
			}
		} else if (other.gameObject.tag == "PlayerLeft") {
            if (this.gameObject.tag == "holeBrickPass")
            {
				Manager.holeBrickLeftPassed=false;
			}else {
				Manager.hurdleLeftPassed=false;
			}
		}
	}

}
