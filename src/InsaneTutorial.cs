/*
 * Shows the insane-mode tutorial panel 2.5 seconds after play starts, pausing play through
 * Manager.canPlay until hideTut closes it and stores tutInsane as 0.
 */
using UnityEngine;

public class InsaneTutorial : MonoBehaviour {

    public GameObject tutPanel;
    bool tutShown;
	// Use this for initialization
	void Start () {
		
	}

    void showTut()
    {
        Manager.canPlay = false;
        tutPanel.SetActive(true);
    }

    public void hideTut()
    {
        tutPanel.SetActive(false);
        Manager.canPlay = true;
        Manager.isInsaneTutorial = false;
        PlayerPrefs.SetInt("tutInsane",0);
    }

	void FixedUpdate ()
    {
        if (Manager.isInsaneTutorial && !tutShown && Manager.canPlay)
        {
            Invoke("showTut", 2.5f);
            // Set at once so that later physics steps don't queue more Invoke calls during the
            // delay.
            tutShown = true;
        }
	}
}
