using UnityEngine;
using UnityEngine.UI;

public class About : MonoBehaviour {

	public Text txtUser;
	// Use this for initialization
	void Start () {
		string name = PlayerPrefs.GetString ("username");

		// Empty or missing names are shown as is, because Substring(0, 1) below needs at least one
		// character.
		if (string.IsNullOrEmpty (name)) {
			txtUser.text = name;
			return;
		}

		string firstLetter = name.Substring (0, 1);
		firstLetter = firstLetter.ToUpper ();

		//remove first character
		name = name.Remove (0, 1);

		name = firstLetter + name;
		txtUser.text = name;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
