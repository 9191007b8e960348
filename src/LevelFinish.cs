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
                GameObject txt = GameObject.Find("Game_Manager").GetComponent<Manager>().LevelupPanel;
                txt.SetActive(true);
                Manager.levelLoaded = false;
                // Level keys are 1-based strings; creating the next level's key is what unlocks it
                // in the level list.
                if (!PlayerPrefs.HasKey("" + (Manager.levelToLoad + 1)))
                {
                    PlayerPrefs.SetInt("" + (Manager.levelToLoad + 1), 0);
                }
                txt.GetComponent<Animator>().SetInteger("show", 1);
                Manager.canPlay = false;
            }
        }
    }
}
