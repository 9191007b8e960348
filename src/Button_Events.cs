using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Newtonsoft.Json;

public class Button_Events : MonoBehaviour {
	public GameObject loading;
	public GameObject updatePanel,rank,notification,creditBox,videoBox,Admanager;
	public Toggle toggle;
	public Text txtvideo;
	public Image imgVideo;
	public Animator anim;
	int curImage;
	List<string> resources = new List<string>();

	void Start () {
		curImage = 0;
		resources.Add("tut1");
		resources.Add("tut2");
		resources.Add("tut3");
	}
	public void onBalls_Click(){
		Manager.goldStones = 0;
		SceneManager.LoadScene (1);
	}
	public void onCredits_Click(){
		Manager.goldStones = 0;
		SceneManager.LoadScene (2);
	}
	public void onBack(){
		loading.SetActive (true);
		SceneManager.LoadScene (0);
	}
	public void onSound(){
		if (PlayerPrefs.GetInt ("sound") == 1) {
			PlayerPrefs.SetInt ("sound", 0);
			Manager.soundText = "off";
			Music.stopMusic = true;
		} else {
			PlayerPrefs.SetInt ("sound", 1);
			Manager.soundText = "on";
			Music.playMusic = true;
		}

		Manager.changeMusicText = true;

	}
	public void Exit(){
		#if UNITY_EDITOR
		UnityEditor.EditorApplication.isPlaying = false;
		#else
		Application.Quit();
		#endif 
	}

	public void next(){

		if(curImage==resources.Count-1)
		{
			GameObject.Find("Canvas").transform.GetChild(3).gameObject.SetActive(true);
			SceneManager.LoadScene(0);
		}
		else
		{
			GetComponent<Image>().sprite = Resources.Load(resources[curImage+1],typeof(Sprite)) as Sprite;	
			curImage++;
		}
	}

	public void prev(){
		if(curImage>0)
		{
			GetComponent<Image>().sprite = Resources.Load(resources[curImage-1],typeof(Sprite)) as Sprite;	
			curImage--;
		}
	}

	public void showTutorial(){
		SceneManager.LoadScene (3);
	}

	public void update(){
		Application.OpenURL("market://details?id=com.dalrimex.dualchallenge");
	}

	public void cancel(){
		Manager.updatepresent = false;
		updatePanel.SetActive (false);
	}

	public void rankOk(){
		rank.SetActive (false);
	}
 
	public void notificationOK(){
		GameObject notificationPanel = GameObject.Find ("Canvas").transform.GetChild (7).gameObject;
		notificationPanel.SetActive (false);
		Manager.notificationShown = false;
	}
	public void onRevive(){
		GameObject g = GameObject.Find ("Game_Manager");
		g.GetComponent<Manager> ().Revive (false);
	}
	public void onRetry(){
		Manager.startGame = true;
		if(Manager.mode == 3){
			Manager.isCrossChallenge_retry = true;
		}
		SceneManager.LoadScene (0);
	}
	public void onHome(){
		Manager.startGame = false;
		SceneManager.LoadScene (0);
	}
	public void onCredits_Close(){
		if (PlayerPrefs.GetInt ("tutorial") == 1) {
			Manager.isTutorial = true;
		}
		Manager.creditsOn = false;
		anim.SetInteger ("show", 0);
		creditBox.SetActive (false);
	}
	public void onVideoBox_close(){
		GameObject v = transform.parent.gameObject;
		v.SetActive (false);	
		Manager.videoBoxOn = false;
		Manager.videoInterval = 21000;
		v.GetComponent<Animator> ().SetInteger ("show", 0);
	}
	public void onPowerupBox_close(){
		GameObject v = transform.parent.gameObject;
		v.SetActive (false);	
		Manager.showPowerupBox = false;
	}
	public void onCredits(){
		Manager.canPlay = false;
		Manager.creditsOn = true;
		Manager.isTutorial = false;
		creditBox.SetActive (true);
		anim.SetInteger ("show", 1);
	}
	public void onTut(){
		Toggle t = GetComponent<Toggle> ();
		if (t.isOn) {
			if(Manager.mode == 2){
				PlayerPrefs.SetInt ("tutorial", 1);
				Manager.isTutorial = true;
			}
			else if(Manager.mode == 1){
				PlayerPrefs.SetInt ("tutInsane", 1);
				Manager.isInsaneTutorial = true;
			}
			else{
				PlayerPrefs.SetInt ("tutCross", 1);
				Manager.isCrossTutorial = true;
			}
		} else {
			if(Manager.mode == 2){
				PlayerPrefs.SetInt ("tutorial", 0);
				Manager.isTutorial = false;
			}
			else if(Manager.mode == 1){
				PlayerPrefs.SetInt ("tutInsane", 0);
				Manager.isInsaneTutorial = false;
			}
			else{
				PlayerPrefs.SetInt ("tutCross", 0);
				Manager.isCrossTutorial = false;
			}
		}
	}
	public void onVideo_click(){
		Manager.videoBoxOn = true;
		txtvideo.text = "Watch a video and get " + Manager.videoReward;
		imgVideo.sprite = Resources.Load(Manager.videoImage,typeof(Sprite)) as Sprite;
		if (Manager.videoImage == "lifeBoxModel") {
			imgVideo.rectTransform.sizeDelta = new Vector2 (50.1f, 51.6f);
		} else {
			imgVideo.rectTransform.sizeDelta = new Vector2 (67.7f, 51.6f);
		}
		videoBox.SetActive (true);
		videoBox.GetComponent<Animator> ().SetInteger ("show", 1);
	}

	public void modeClassic(){
	}

	public void modeStandard(){
	}

	public void modeCross(){
	}

	public void onFreeLife(){
		Admanager.GetComponent<Ads> ().showFreeLife ();	
	}

	public void onNextLevel(){
		Manager.levelToLoad ++;
		Manager.isCrossChallenge_retry = true;
		Manager.startGame = true;
		SceneManager.LoadScene (0);
	}

	public void level_selector_close(){
		GameObject.Find ("Game_Manager").GetComponent<Manager> ().levelSelector.GetComponent<Animator> ().SetInteger ("show", 0);
	}


}
