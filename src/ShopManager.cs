/*
 * Shows the player's gold-stone balance and spends it to pick a ball, keeping the balance and the
 * chosen ball in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShopManager : MonoBehaviour {
	public Text txtGoldStones;
	public GameObject notification;
	// Use this for initialization
	void Start () {
		txtGoldStones.text = string.Empty + PlayerPrefs.GetInt ("goldStones");
	
	}

	/// <summary>
	/// When isbuy is true, an index of -1 or a price above the balance returns false without
	/// charging. For example, with 30 stones a price of 50 shows the anim, while a price of 20
	/// leaves 10. When isbuy is false, the ball is selected free.
	/// </summary>
	public bool buy (int gStoneRequired, int index, bool isbuy, Animator anim) {

		int currentGoldStones = PlayerPrefs.GetInt("goldStones");

		if (isbuy) {
			if (index!=-1){
				if (gStoneRequired > currentGoldStones) {
		            anim.SetInteger ("show", 1);
					return false;
		        }
				if (isbuy)
					currentGoldStones = currentGoldStones - gStoneRequired;
		        PlayerPrefs.SetInt ("goldStones", currentGoldStones);
		            PlayerPrefs.SetInt ("currentBall", index);
					txtGoldStones.text = string.Empty + PlayerPrefs.GetInt("goldStones");
				return true;
			}
			return false;
        } else {
            PlayerPrefs.SetInt ("currentBall", index);
			return true;
        }
	}
}
