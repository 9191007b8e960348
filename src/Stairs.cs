/*
 * Ends the game when any object whose tag contains "Player" enters this trigger.
 */
using UnityEngine;

public class Stairs : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag.Contains ("Player")) {
			GameObject.Find ("Jump disabler").GetComponent<Fall_Trigger> ().game_over ();
		}
	}
}
