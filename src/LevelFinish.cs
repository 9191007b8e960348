using UnityEngine;
using UnityEngine.UI;

public class LevelFinish : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Contains("Player"))
        {
            // Each ball adds one on reaching the finish; the level completes only when the count
            // hits exactly 2.
            Manager.levelFinishedBalls += 1;
            if (Manager.levelFinishedBalls == 2)
            {
                GameObject levelupPanel = GameObject.Find("Game_Manager").GetComponent<Manager>().LevelupPanel;
                levelupPanel.SetActive(true);
                Manager.levelLoaded = false;
                // Level keys are 1-based strings and levelToLoad is 0-based, so the next level's key
                // is levelToLoad + 2; creating it is what unlocks that level in the level list.
                if (!PlayerPrefs.HasKey("" + (Manager.levelToLoad + 2)))
                {
                    PlayerPrefs.SetInt("" + (Manager.levelToLoad + 2), 0);
                }
                levelupPanel.GetComponent<Animator>().SetInteger("show", 1);
                Manager.canPlay = false;
            }
        }
    }
}
