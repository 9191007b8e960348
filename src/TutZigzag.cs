/*
 * Ends the zigzag tutorial by hiding its panel, letting play resume and storing tutCross as 0.
 */
using UnityEngine;

public class TutZigzag : MonoBehaviour {

    private bool tutShown;
	void Start () {
		
	}
	
	void showTut () {
        Manager.canPlay = false;
	}

    public void hideTut(){

        GameObject.Find("Game_Manager").GetComponent<Manager>().tutZigzagPanel.SetActive(false);
        Manager.canPlay = true;
        Manager.isCrossTutorial = false;
        PlayerPrefs.SetInt("tutCross", 0);
    }

    void Update () {
	}
}
