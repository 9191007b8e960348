/*
 * Pauses a mode-2 run when a ball enters this trigger. It freezes both balls and shows a hand and
 * an instruction on that ball's side, and Update hides them again once Manager.canPlay turns true.
 */
using UnityEngine;
using UnityEngine.UI;
public class Tutorial : MonoBehaviour {

	GameObject hand; 
	GameObject instruction;
	GameObject managerObject;

	void Start () {
		managerObject = GameObject.Find ("Game_Manager");
		hand = managerObject.GetComponent<Manager>().hand;
		instruction = managerObject.GetComponent<Manager>().instruction;
	}
	
	// Update is called once per frame
	void Update () {
		// Checking hand.activeSelf makes the hiding run once per pause instead of every frame.
		if (Manager.canPlay && hand.activeSelf) {
			instruction.SetActive (false);
			hand.SetActive (false);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		// Only mode 2 shows these prompts, and any other tag is ignored.
		if (Manager.mode == 2) {
			if (other.gameObject.tag == "PlayerLeft") {
                
				hand.SetActive (true);
				instruction.SetActive (true);
				Manager.canPlay = false;
				// Making both rigidbodies kinematic stops physics from moving the balls while play
				// is paused.
				GameObject.Find ("Game_Manager").GetComponent<Manager> ().ballRight.GetComponent<Rigidbody> ().isKinematic = true;
				GameObject.Find ("Game_Manager").GetComponent<Manager> ().ballLeft.GetComponent<Rigidbody> ().isKinematic = true;
				// The left ball's prompt sits at a negative x and the right ball's at a positive
				// x, so each prompt appears over its own side.
				hand.GetComponent<Image> ().rectTransform.anchoredPosition = new Vector3 (-194.4f, 193f, -491.6f);
				instruction.GetComponent<Text> ().rectTransform.anchoredPosition = new Vector3 (-167f, 259f, -488f);
                // An object name containing "D" asks for a double-tap, and any other name asks for
                // a single tap.
                if (this.name.Contains("D"))
                {
                    instruction.GetComponent<Text>().text = "double-tap";
                }
                else {
                    instruction.GetComponent<Text>().text = "tap here";
                }
			} else if (other.gameObject.tag == "PlayerRight") {
				Manager.canPlay = false;
				instruction.SetActive (true);
				GameObject.Find ("Game_Manager").GetComponent<Manager> ().ballRight.GetComponent<Rigidbody> ().isKinematic = true;
				GameObject.Find ("Game_Manager").GetComponent<Manager> ().ballLeft.GetComponent<Rigidbody> ().isKinematic = true;
				hand.SetActive (true);
				hand.GetComponent<Image> ().rectTransform.anchoredPosition = new Vector3 (187.6f, 193f, -491.6f);
				instruction.GetComponent<Text> ().rectTransform.anchoredPosition = new Vector3 (166f, 260f, -488f);
                if (this.name.Contains("D"))
                {
                    instruction.GetComponent<Text>().text = "double-tap";
                }
                else {
                    instruction.GetComponent<Text>().text = "tap here";
                }
			}
		}
	}
}
