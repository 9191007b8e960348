/*
 * Ends the game when a player ball enters this trigger, unless a ball has already finished the
 * level.
 */
using UnityEngine;

public class CrossFaller : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag.Contains ("Player")) {
			if (Manager.levelFinishedBalls == 0) {
				GameObject.Find ("Jump disabler").GetComponent<Fall_Trigger> ().game_over ();	
			}
		}
	}
}
