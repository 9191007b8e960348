/*
 * Keeps a single music player alive across scene loads and lets other code control it through
 * static request flags, which Update acts on and then clears.
 */
using UnityEngine;
using UnityEngine.UI;

public class Music : MonoBehaviour
{

	public static bool playMusic;
	public static bool stopMusic;
	public static bool musicPlaying;
	public static bool musicInit = false;
	public AudioSource music;
	// Use this for initialization
	void Start ()
	{
		if (musicInit == true)
			Destroy (this.gameObject);
		else
			musicInit = true;
	
		DontDestroyOnLoad (this.gameObject);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A play request restarts the clip from its start and cancels any pending stop.
		if (playMusic) {
			if (music.isPlaying)
				music.Stop ();
			music.Play ();
			musicPlaying = true;
			playMusic = false;
			stopMusic = false;
			
		}
		
		if (stopMusic) {
			if (music.isPlaying)
				music.Stop ();
			musicPlaying = false;
			stopMusic = false;
		}
		
	}
}
