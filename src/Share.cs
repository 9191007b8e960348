/*
 * Opens the Android share sheet with a fixed subject and message, building a plain-text send
 * intent through Unity's Java bridge and starting it from the running activity.
 */
using UnityEngine;
public class Share : MonoBehaviour {
	string subject = "Check out this challenging game on Play Store!!";
	string body = "Check out this challenging game on Play Store!!\n"+
		"https://play.google.com/store/apps/details?id=com.taldaviogames.dualchallenge";
	void Start(){        
		
	}
	
	
	public void share(){
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		
		// Each setter returns the intent itself, so Call<AndroidJavaObject> is used; action, type
		// and both extras must be set before the intent is started below.
		intentObject.Call<AndroidJavaObject>("setAction",intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType","text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_SUBJECT"),subject);
		intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_TEXT"),body);
		
		// The intent is launched from Unity's current activity, so this bridge works only on an
		// Android device.
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}
}
