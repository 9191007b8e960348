/*
 * Handles a player touching a pickup. The pickup's tag or name picks which static Manager flag or
 * counter to set, and any other pickup raises increaseGoldStones. The pickup then sets its
 * animator's goldStone parameter to 1 and disables its collider.
 */
using UnityEngine;

public class Objects : MonoBehaviour
{
	// Use this for initialization.
	private void Start ()
	{
	}

	//To collect gold stone.
	private void OnTriggerEnter (Collider other)
	{
		// Contains rather than equals, so any tag with Player in it counts.
		if (other.gameObject.tag.Contains ("Player")) {

			if (gameObject.tag == "destruct") {
				Manager.affectedBall = other.gameObject;
				Manager.destructStoneEnable = true;

				Manager.playpowerupSound = true;
			} else if (gameObject.tag == "showBridge") {
				Manager.showBridge = true;

				Manager.playpowerupSound = true;
			} else if (gameObject.tag == "scoreMultiply") {
				Manager.scoreMultiply = true;

				Manager.playpowerupSound = true;
			} else if (gameObject.name == "LifeBox") {

				Manager.lifebox++;
				PlayerPrefs.SetInt ("lifebox", Manager.lifebox);
								
				// The effect is the parent's second child, moved to this pickup's position before
				// it is shown.
				GameObject two_up_effect = transform.parent.GetChild (1).gameObject;
				two_up_effect.transform.position = transform.position;

				two_up_effect.SetActive (true);
				gameObject.SetActive (false);
			
				Manager.playpowerupSound = true;
			
			} else {
				Manager.increaseGoldStones = true;
			}
			GetComponent<Animator> ().SetInteger ("goldStone", 1);
			GetComponent<BoxCollider> ().enabled = false;
		}

	}
}
