/*
 * Wraps calls into an Android Java plugin class, passing the current activity where the Java side
 * needs it. Start must run first, since it sets pluginClass and jo, which every other method uses.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Plugin:MonoBehaviour
{
	AndroidJavaObject jo;
	
	AndroidJavaObject activityContext;
	AndroidJavaClass activityClass;

	public static string results = string.Empty;
	AndroidJavaClass pluginClass;
	void Start ()
	{
		AndroidJNI.AttachCurrentThread ();
		pluginClass = new AndroidJavaClass ("com.dalrimex.dualchallenge.nativeFunctions");
		activityClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		jo = activityClass.GetStatic<AndroidJavaObject> ("currentActivity");
	}
	public void startAlarm ()
	{
		int isServerRegistered = PlayerPrefs.GetInt ("serverRegistered");
		// A missing key reads as 0, so a fresh install passes false.
		bool isReg = isServerRegistered != 0;

		pluginClass.CallStatic ("setAlarm", jo, PlayerPrefs.GetString ("username"), isReg);
	}
	public void startRegAlarm ()
	{
		pluginClass.CallStatic ("setAlarmForReg", jo, PlayerPrefs.GetString ("username"));
	}

	public void updateResult (string result)
	{
		// The result is kept in a static field so it survives loading build scene 4.
		results = result;
		SceneManager.LoadScene (4);
	}
	public string getDeviceName ()
	{
		return pluginClass.CallStatic<string> ("getDeviceName");
	}
	public void openInStore ()
	{
		pluginClass.CallStatic ("openInStore", jo);
	}
	public void showToast (string msg)
	{
		pluginClass.CallStatic ("showToast", jo, msg);
	}
	public bool isRegisteredFromService ()
	{
		return pluginClass.CallStatic<bool> ("isAlreadyRegisteredFromService",jo);
	}
}
