/*
 * Ends a run when a player-tagged collider enters this trigger or when another script calls
 * game_over. It picks a random loss message and clears the Manager and Ball flags that keep play
 * going.
 */
using UnityEngine;
using System.Collections.Generic;

public class Fall_Trigger : MonoBehaviour {
	List<string> comments = new List<string>();

	void Start () {
		comments.Add ("Aw! You lost!");
		comments.Add ("Game Over\nBetter luck next time");
		comments.Add ("Try again!!");
		comments.Add ("oosh..poor timing.\nGood luck next time!");
	}
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag.Contains ("Player")) {
			game_over ();
		}
	}

	public void game_over(){
		// The int upper bound is exclusive, so any of the messages can be picked.
		int i = Random.Range (0, comments.Count);
		Manager.message = comments [i];
		Manager.showMessage = true;
		Ball.stopRotation = true;
		Manager.canPlay = false;
		Manager.isTutorial = false;
		Manager.isInsaneTutorial = false;
		Manager.levelLoaded = false;
	} 
}
