/*
 * Builds the level selection list of 10 buttons and loads the chosen level through Manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Levels : MonoBehaviour {

    public GameObject levelItem;
	// Use this for initialization
	void Start () {
        populate();
	}

    void populate()
    {
        GameObject obj;
        for (int i = 0; i < 10; i++)
        {
            obj = (GameObject)Instantiate(levelItem, this.transform);
            Image img = obj.transform.GetChild(0).GetComponent<Image>();
            Text txt = obj.transform.GetChild(1).GetComponent<Text>();
            Button b = obj.GetComponent<Button>();
            // The lambda reads txt.text when clicked, after it has been set below, so button "4"
            // passes level 3.
            b.onClick.AddListener(() => onButtonClick(int.Parse(txt.text) - 1, img));
            txt.text = "" + (i + 1);
            // A level is unlocked when PlayerPrefs has a key equal to its 1-based number; locked
            // levels show the image and hide the number.
            if (PlayerPrefs.HasKey("" + (i + 1)))
            {
                img.enabled = false;
                txt.enabled = true;
            }
            else
            {
                img.enabled = true;
                txt.enabled = false;
            }
           
        }
    }
    void onButtonClick(int level, Image img)
    {
        if (img.enabled == false)
        {
            Manager.levelToLoad = level;
            GameObject.Find("Game_Manager").GetComponent<Manager>().load_Level();
            Manager.startGame = true;
        }
    }
}
