using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;

	/// <summary>
	/// Kept across scene loads by DontDestroyOnLoad. The static isInitialized flag makes later
	/// copies of this object destroy themselves, so the startup requests run once while the flag
	/// stays set.
	/// </summary>
	public class Server : MonoBehaviour
	{

		public GameObject updateBox;
		public GameObject messageBox;
		public GameObject registerBox;
		public GameObject reviewBox;
        public GameObject nameUpdateBox;
        public GameObject greetingBox;
		public Animator animUpdate;
		public Animator animReviewBox;
		public Animator animNameBox;
        public Animator animNameUpdateBox;
		public InputField txtUsername;
        public InputField txtUpdateUsername;
		private GameObject plugin;

        List<string> greetings = new List<string>();
		/// <summary>
		/// Static, so it survives scene reloads. It becomes true only at the end of the first
		/// Start.
		/// </summary>
		public static bool isInitialized = false;
		public class User
		{
			public string name { get; set; }
			public string LastSeen { get; set; }
			public string review { get; set; }
			public string likedMode { get; set; }
		}

		public class Updater
		{
			public string version { get; set; }
			public string message{ get; set; }
		}
		public string baseurl = "https://game-service.example/server.php?";

        /* Initial piece of server logic. If username is empty, box is shown to ask for it.
		 * If username is not empty, a random greeting with the player's name is shown and
		 * update, global message and last seen are requested from the server.
		 * */
        IEnumerator Start ()
		{
                // Destroy takes effect at the end of the frame and does not leave Start. The
                // isInitialized checks below keep the duplicate from repeating any work.
                if (isInitialized)
				Destroy (gameObject);
			plugin = GameObject.Find ("Plugin Object");
			string username = PlayerPrefs.GetString ("username");
			int usernameResolved = PlayerPrefs.GetInt ("usernameResolved");
			int serverRegistered = PlayerPrefs.GetInt ("serverRegistered");
			if (isInitialized == false) 
			{
		
				// Registration runs while either stored flag is still 0. With no stored name the
				// register box is shown. Otherwise both flags are set to 1 only when the plugin
				// reports no registration and starts its registration alarm.
				if ((serverRegistered == 0) || (usernameResolved == 0)) 
				{
					if (username == string.Empty) 
					{
						registerBox.SetActive (true);
						registerBox.GetComponent<Animator> ().SetInteger ("show", 1);
					}
					else 
					{
						bool isRegistered = plugin.GetComponent<Plugin> ().isRegisteredFromService ();
                        if (!isRegistered)
						{
							GameObject.Find ("Plugin Object").GetComponent<Plugin> ().startRegAlarm ();
							PlayerPrefs.SetInt ("serverRegistered", 1);
							PlayerPrefs.SetInt ("usernameResolved", 1);
						}
					}
				}
				if (Application.internetReachability == NetworkReachability.NotReachable) 
				{
					if (username != string.Empty)
						GameObject.Find ("Plugin Object").GetComponent<Plugin> ().startAlarm ();
				}
				else 
				{
					if (username != string.Empty) 
					{
                        greetings.Add("Hi " + username + "!");
                        greetings.Add("Hello " + username + "!");
                        greetings.Add("Welcome " + username + "!");
                        greetings.Add("Glad to see you, " + username + "!");
                        // The int overload excludes the upper bound, so any greeting above can be
                        // picked.
                        int rnd = UnityEngine.Random.Range(0, greetings.Count);
                        greetingBox.SetActive(true);
                        Text txt = greetingBox.transform.GetChild(0).gameObject.GetComponent<Text>();
                        txt.text = greetings[rnd];
                        // Each yield waits for the previous request. The version check finishes
                        // before the global message is fetched, and last-seen is sent last.
                        yield return StartCoroutine(getUpdate());
						yield return StartCoroutine (getGlobalMessage ());
						yield return StartCoroutine (setLastSeen());
					}
				}
			}

			// Start is a coroutine, so the flag only becomes true after the three requests above
			// have finished or failed.
			if (isInitialized == false) 
			{
				isInitialized = true;
			}
			DontDestroyOnLoad (gameObject);
		}

        //we show the update box that allows you to change username.
        public void showNameUpdateBox()
        {
            nameUpdateBox.SetActive(true);
            nameUpdateBox.GetComponent<Animator>().SetInteger("show", 1);
        }

        /* Clicking one of the buttons of the review box saves it into the app while submitting it 
		 * to the server.
		 * */

        public void setReview_click(int index)
        {
            string review = string.Empty;
            if (index == 0)
            {
                review = "classic";
            }
            else if (index == 1)
            {
                review = "insane";
            }
            else
            {
                review = "zigzag";
            }
            StartCoroutine(setReview(review));
            animReviewBox.SetInteger("hide", 1);
            PlayerPrefs.SetInt("reviewGiven", 1);
        }

		/* Saves a new username or updates the existing one. Without internet connection the name
		 * is stored locally and the registration alarm is started; otherwise it is submitted to the server.
		 * */
        
		public void setUser (bool isUpdate)
		{

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                if (!isUpdate)
                {
                    if (txtUsername.text != string.Empty)
                    {
                        PlayerPrefs.SetString("username", txtUsername.text);
                        animNameBox.SetInteger("hide", 1);
                        bool isRegistered = plugin.GetComponent<Plugin>().isRegisteredFromService();
                        if (!isRegistered)
                        {
                            GameObject.Find("Plugin Object").GetComponent<Plugin>().startRegAlarm();
                            PlayerPrefs.SetInt("serverRegistered", 1);
                            PlayerPrefs.SetInt("usernameResolved", 1);
                        }
                    }
                }
                else {
                    plugin.GetComponent<Plugin>().showToast("No internet connection");
                }
                
            }
            else
            {
                string oldname = string.Empty;
                

                if (isUpdate)
                {
                   oldname = PlayerPrefs.GetString("username");
                   if (txtUpdateUsername.text != string.Empty)
                   {
                       // The box hides only when the field is non-empty.
                       animNameUpdateBox.SetInteger("hide", 1);
                   }
                   else
                   {
                       // An empty name is not sent, so the stored one stays.
                       return;
                   }
               }
                else
                {
                   if (txtUsername.text != string.Empty)
                   {
                       PlayerPrefs.SetString("username", txtUsername.text);
                       animNameBox.SetInteger("hide", 1);
                   }
                   else
                   {
                       // As offline, a new player without a name is not registered.
                       return;
                   }
                }

                // Reachability is read again here. If it has been lost by now, only a new player
                // starts the plugin alarm.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    if(!isUpdate)
                    GameObject.Find("Plugin Object").GetComponent<Plugin>().startAlarm();
                }
                else
                {
                    StartCoroutine(addUser(isUpdate, oldname));
                }
            }
		}

        /* Hides update box in case player doesn't want to update the game
		 * */
		public void updateLater ()
		{
			animUpdate.SetInteger ("hide", 1);
		}

		/* Hides message box
		 * */
		public void messageOK ()
		{
			messageBox.GetComponent<Animator> ().SetInteger ("hide", 1);
		}

		/* Starts open in store function in Plugin.cs 
		 * */
		public void update ()
		{

			plugin.GetComponent<Plugin> ().openInStore ();
		}

		//submit username into server.
        IEnumerator addUser(bool isUpdate, string oldname)
		{
			string devicename = plugin.GetComponent<Plugin> ().getDeviceName ();
			// Local date as day/month/year. escape turns its slashes into %2F so they stay inside
			// one query value.
			string dttime = DateTime.Now.ToString ("dd/MM/yyyy");
            string url = string.Empty;
            string name = string.Empty;

            if (isUpdate)
            {
                // The old name identifies the record on the server, so it is read from PlayerPrefs
                // before the new one replaces it.
                url = baseurl + "task=updateUser&newname=" + escape(txtUpdateUsername.text) + "&name=" + escape(oldname);
                name = txtUpdateUsername.text;
            }
            else
            {
                name = txtUsername.text;
                url = baseurl + "task=add&deviceId=" + escape(devicename) + "&name=" + escape(txtUsername.text) + "&lastseen=" + escape(dttime) + "&review=nothing";
            }
			Debug.Log ("adduser url: " + url);
			var www = new WWW (url);
			yield return www;
			if (www.error == null)
			{
				string result = getdata (www.text);
				Debug.Log ("addUser result: " + www.text);
				// getdata returns the text inside the first braces, so a body of {done} counts as
				// success. Anything else leaves the flags and the stored name unchanged.
				if (result == "done")
				{
					PlayerPrefs.SetInt ("serverRegistered", 1);
					PlayerPrefs.SetInt ("usernameResolved", 1);
                    PlayerPrefs.SetString("username", name);
				}
			}

		}

		//submit user's review to server
		IEnumerator setReview (string mode)
		{
			// The review is one of three fixed lowercase words from setReview_click, which is why
			// it goes unescaped while the name is escaped.
			string url = baseurl + "task=setReview&review=" + mode+"&name=" + escape(PlayerPrefs.GetString("username"));
			var www = new WWW (url);
			yield return www;
		}
		
		//get update data. If current version is below than the one in server, update box is shown.
		IEnumerator getUpdate ()
		{
			string url = baseurl + "task=getVersion";
			var www = new WWW (url);
			Debug.Log ("url is " + url);
			yield return www;
			if (www.error == null) {
				
				string result = getJson (www.text);
				// Expects a brace-wrapped JSON object with string fields version and message, as
				// Updater defines.
				var updatetxt = JsonConvert.DeserializeObject<Updater> (result);
				string txt = updatetxt.message;
				Debug.Log (updatetxt.message);
				// float.Parse reads the dot as the decimal point whatever the device's culture, and
				// compares versions as numbers, so "1.10" reads as 1.1 and is lower than "1.9". A
				// "version" string must already be stored in PlayerPrefs.
				float version = float.Parse (updatetxt.version, System.Globalization.CultureInfo.InvariantCulture);
				float currentVer = float.Parse (PlayerPrefs.GetString ("version"), System.Globalization.CultureInfo.InvariantCulture);
				if (updateBox == null) {
					Debug.Log ("update box is null");
				}
                // The update box appears only while Manager.canPlay is false, never during play.
                if ((version > currentVer) && (Manager.canPlay==false))
                {
					updateBox.SetActive (true);
					Text txtupd = updateBox.transform.GetChild (0).gameObject.GetComponent<Text> ();
					txtupd.text = txt;
					animUpdate.SetInteger ("show", 1);
				}

			}
			else {
				Debug.Log (www.error);
			}
		}

		//get Global message. If currently shown message doesn't match the retrieved one, that means that updated message is available.
		IEnumerator getGlobalMessage ()
		{
			string url = baseurl + "task=getGlobalMessage";
			var www = new WWW (url);
			yield return www;
			if (www.error == null) {

				string result = getdata (www.text);
				Debug.Log (www.text);
				string comparator = PlayerPrefs.GetString ("globalMessage");
				// The text is saved only after it is shown. A new message that arrives during play
				// is shown on a later check instead of being lost.
				if (result == comparator) {
					// Do nothing. Message is the same.
				} else if (Manager.canPlay==false){
					messageBox.SetActive (true);
					Text txtmsg = messageBox.transform.GetChild (0).gameObject.GetComponent<Text> ();
					txtmsg.text = result;
					messageBox.GetComponent<Animator> ().SetInteger ("show", 1);
					PlayerPrefs.SetString ("globalMessage", result);
				}

			}
			else {
				Debug.Log (www.error);
			}
		}

		/* Set lastseen. Submits today's date to the server so we know when the player last played.
		 * */
		IEnumerator setLastSeen ()
		{
			string devicename = plugin.GetComponent<Plugin> ().getDeviceName ();
			Debug.Log (devicename);
			string dttime = DateTime.Now.ToString ("dd/MM/yyyy");
			string url = baseurl + "task=setLastSeen&lastSeen=" + escape(dttime) + "&name=" + escape(PlayerPrefs.GetString("username"));
			var www = new WWW (url);
			yield return www;
			if (www.error == null) {

				Debug.Log ("lastseen result:" + www.text);

			}
			else {
				Debug.Log (url + "   " + www.error);
			}
		}

		//executes setLastSeen
		void startSetLastSeen ()
		{

			StartCoroutine (setLastSeen ());
		}

		//executes getGlobalMessage
		void startgetGlobalMessage ()
		{
			StartCoroutine (getGlobalMessage ());
		}

		//add username submit
		IEnumerator addUser (string name)
		{
			string url = baseurl + "task=addUser&username=" + escape(name);
			var www = new WWW (url);
			yield return www;
		}

		//encodes a value for use in the query string
		string escape (string value)
		{
			// A null value is returned as is, and concatenating null into the URL adds nothing.
			return value == null ? value : Uri.EscapeDataString (value);
		}

		//the data in server is stored inside curly brackets. This function gets them from WWW.text
		string getJson (string text)

		{
			// Captures the text between the first '{' and the next '}'. For example, 'ok
			// {"version":"1.2"} end' gives '{"version":"1.2"}'. Nesting is not supported:
			// {"a":{"b":1}} gives {"a":{"b":1}. Returns null when there is no match.
			string reg = "\\{([^}]*)\\}";
			MatchCollection mc = Regex.Matches (text, reg);
			foreach (Match m in mc) {				
				return "{" + m.Groups [1] + "}";
			}
			return null;
		}

		//the data in server is stored inside curly brackets. This function gets them from WWW.text
		string getdata (string text)
		{
			// Same match as getJson but without the braces, so "{done}" gives "done". Returns null
			// when there is no match.
			string reg = "\\{([^}]*)\\}";
			MatchCollection mc = Regex.Matches (text, reg);
			foreach (Match m in mc) {				
				return m.Groups [1].ToString ();
			}
			return null;
		}
		
	}
