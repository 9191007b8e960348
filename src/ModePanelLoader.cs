/*
 * Builds the mode-selection buttons and turns a button press into game setup. Start creates one
 * button per mode prefab and wires each click to onButtonClick with that button's label text, so
 * the label decides which branch runs. The click handler writes static Manager settings and
 * PlayerPrefs keys, then drives the scene's Game_Manager object: its texts, cameras and level
 * loading, or, for the zigzag mode, its level selector. An object named Game_Manager with a
 * Manager component must exist when a button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ModePanelLoader : MonoBehaviour
{
	public List<GameObject> modes;
	public Toggle toggle;
	void Start ()
	{
		for (int i = 0; i < modes.Count; i++) {
			GameObject go = Instantiate (modes [i], transform) as GameObject;
			Button button = go.GetComponent<Button> ();
			Text txt = go.transform.GetChild (0).GetComponent<Text> ();

			// The lambda captures txt, which is declared anew on each pass, so every button
			// reports its own label, read at click time rather than at setup.
			button.onClick.AddListener (() => onButtonClick (txt.text));
		}
	}

	void onButtonClick (string text)
	{

		// The speed follows the mode chosen now, not the one stored from the last run.
		if (text == "INSANE") {
			Manager.gameSpeed = 0.15f;
		} else {
			// Every label other than INSANE, including ZIGZAG and unknown text, gets 0.17.
			Manager.gameSpeed = 0.17f;
		}
		
		if (text == "INSANE") {

			if (toggle.isOn == true) {
				Manager.isInsaneTutorial = true;			
				PlayerPrefs.SetInt ("tutInsane", 1);
			} else {
				Manager.isInsaneTutorial = false;
				PlayerPrefs.SetInt ("tutInsane", 0);
			}

			// GetInt returns 0 for a missing key, so on the first INSANE run the tutorial is
			// forced on even when the toggle is off. The key is then set so later runs follow the
			// toggle.
			if (PlayerPrefs.GetInt ("firstTimeInsane") == 0) {
				PlayerPrefs.SetInt ("firstTimeInsane", 1);
				Manager.isInsaneTutorial = true;
			}

			Manager.isTutorial = false;
			Manager.isCrossTutorial = false;
			PlayerPrefs.SetInt ("mode", 1);
			Manager.mode = 1;


			GameObject.Find ("Game_Manager").GetComponent<Manager> ().scoredText.text = string.Empty;

			GameObject.Find ("Game_Manager").GetComponent<Manager> ().txtTap.text = "Insane Challenge";
			RenderSettings.fogStartDistance = 33.1f;
			RenderSettings.fogEndDistance = 51.01f;

			// Any exception from the camera switch is swallowed, so the level load and game start
			// below still run.
			try {
				GameObject.Find ("Game_Manager").GetComponent<Manager> ().mainCamera.SetActive (true);
				GameObject.Find ("Game_Manager").GetComponent<Manager> ().crossCamera.SetActive (false);
			} catch {
			}

			if (!Manager.levelLoaded) {
				GameObject.Find ("Game_Manager").GetComponent<Manager> ().load_Level ();
			}
			Manager.startGame = true;


		} else if (text == "CLASSIC") {		
			if (toggle.isOn == true) {
				Manager.isTutorial = true;
				PlayerPrefs.SetInt ("tutorial", 1);
			} else {
				Manager.isTutorial = false;
				PlayerPrefs.SetInt ("tutorial", 0);
			}

			if (PlayerPrefs.GetInt ("firstTime") == 0) {
				PlayerPrefs.SetInt ("firstTime", 1);
				Manager.isTutorial = true;
			}
		
			PlayerPrefs.SetInt ("mode", 2);
			Manager.mode = 2;

			Manager.isInsaneTutorial = false;
			Manager.isCrossTutorial = false;

			GameObject.Find ("Game_Manager").GetComponent<Manager> ().scoredText.text = string.Empty;

			GameObject.Find ("Game_Manager").GetComponent<Manager> ().txtTap.text = "Classic Challenge";

			RenderSettings.fogStartDistance = 33.1f;
			RenderSettings.fogEndDistance = 51.01f;

			GameObject.Find ("Game_Manager").GetComponent<Manager> ().mainCamera.SetActive (true);
			GameObject.Find ("Game_Manager").GetComponent<Manager> ().crossCamera.SetActive (false);

			if (!Manager.levelLoaded) {
				GameObject.Find ("Game_Manager").GetComponent<Manager> ().load_Level ();
			}
			Manager.startGame = true;

		} else if (text == "ZIGZAG") {

			if (toggle.isOn == true) {
				Manager.isCrossTutorial = true;
				PlayerPrefs.SetInt ("tutCross", 1);
			} else {
				Manager.isCrossTutorial = false;
				PlayerPrefs.SetInt ("tutCross", 0);
			}

			if (PlayerPrefs.GetInt ("firstTimeCross") == 0) {
				PlayerPrefs.SetInt ("firstTimeCross", 1);
				Manager.isCrossTutorial = true;
			}

			Manager.isTutorial = false;
			Manager.isInsaneTutorial = false;

			PlayerPrefs.SetInt ("mode", 3);
			Manager.mode = 3;
	
			// Unlike the other two modes, zigzag neither loads a level nor sets startGame; it
			// shows the level selector and switches to the cross camera.
			GameObject.Find ("Game_Manager").GetComponent<Manager> ().scoredText.text = "Zigzag Challenge";

			GameObject.Find ("Game_Manager").GetComponent<Manager> ().txtTap.text = "Choose a level to start";

			GameObject.Find ("Game_Manager").GetComponent<Manager> ().highScoreText.text = string.Empty;
			GameObject.Find ("Game_Manager").GetComponent<Manager> ().levelSelector.SetActive (true);
			GameObject.Find ("Game_Manager").GetComponent<Manager> ().levelSelector.GetComponent<Animator> ().SetInteger ("show", 1);
			GameObject.Find ("Game_Manager").GetComponent<Manager> ().mainCamera.SetActive (false);
			GameObject.Find ("Game_Manager").GetComponent<Manager> ().crossCamera.SetActive (true);
		}
	}


	// Update is called once per frame
	void Update ()
	{
		
	}
}
