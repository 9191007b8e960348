/*
 * Spawns track bricks and pickups from a shared object pool. getFromPool places one brick on the
 * blue or red lane, choosing its variant from mode, current and stored score, and tutorial
 * progress; in mode 1 it also moves the brick's first child. Start schedules poolGoldStone every
 * 5.5 seconds after a 1-second delay, and each run places a gold stone or, by chance and score, a
 * power-up on one lane. Nothing spawns while Manager.canPlay is false, and several choices persist
 * in fields between calls.
 */
using UnityEngine;

public class Pooler : MonoBehaviour
{

	int rndBlue, rndRed, rndStone, rndHurdleRight, rndHurdleLeft, rndDraw;
	int bluefallBrickPoolCount, redfallBrickPoolCount;
	int rndBlueFall, rndRedFall, rndShowPowerup, rndPowerup;
	int rndlifeBox, rndBuilding;
	int rndLongBrickBlue, rndLongBrickRed;
	int rndGapRed, rndGapBlue;
	
	bool showFallBrickBlue, showFallBrickRed;

	GameObject platform, goldStone, tyre, topTrigger, destructStone, bridgeStone, lifeBox, building, scoreMultiplier;
	bool isLeftHurdleShown, isRightHurdleShown, showGoldStone, double_tap_tut_enabled;
	float yPos;
	
	GameObject stoneCombo0, stoneCombo1, stoneCombo2;

	GameObject redSpawnMarker;
	GameObject blueSpawnMarker;

	/// <summary>
	/// These are marker heights for mode 1. gapValueBrick2 becomes -25.8 once
	/// Manager.insaneSpeedIncreased is set and keeps that value afterwards.
	/// </summary>
	public float gapValueBrick1, gapValueBrick2;

	// Use this for initialization
	private void Start ()
	{
		yPos = 4.57f;		
		showFallBrickBlue = false;
		showFallBrickRed = false;
		isLeftHurdleShown = false;
		isRightHurdleShown = false;
		
		InvokeRepeating ("poolGoldStone", 1.0f, 5.5f);
	}

	//To get bricks as per brickCode and position.
	public void getFromPool (int brickCode, Vector3 pos)
	{
		// Code 0 means the blue lane at x 8.68, and any other code means the red lane at x 4.36;
		// the brick takes the caller's z and the shared yPos.
		if (Manager.canPlay) {
			if (brickCode == 0) {
				rndLongBrickBlue = Random.Range (0, 13);
				rndGapBlue = Random.Range (0, 5);
				
				// Integer Random.Range excludes its upper bound, so early in mode 2 (score under
				// 25 and stored score under 60) the variant is 4, and later it is 1 or 2. In mode
				// 3 no branch assigns rndBlue, so it keeps the previous call's value, 0 at first.
				if (Manager.mode == 2) {
					if (Manager.score < 25 && PlayerPrefs.GetInt ("score") < 60) {
						rndBlue = Random.Range (4, 5);
					} else {
						rndBlue = Random.Range (1, 3);
					}
				}
				
				if (Manager.mode == 1) {
					rndBlue = 5;
				}
				
				// A long-brick roll of 3 or 10 (two in thirteen) swaps in variant 3 early or 0
				// later. For example, at score 30 a roll of 10 gives Blue Brick0, which can then
				// get hurdles.
				if (Manager.mode == 2) {
					if (rndLongBrickBlue == 3 || rndLongBrickBlue == 10) {
						if (Manager.score < 25 && PlayerPrefs.GetInt ("score") < 60) {
							rndBlue = 3;
						} else {
							rndBlue = 0;
						}
					}
				}
				
				// Tutorial steps override the pick: steps 1–2 use variant 4 and steps 3–4 use 3.
				// Once double_tap_tut_enabled is set, every blue brick is variant 3.
				if (Manager.isTutorial) {
					if (Manager.tutBasicCount == 1 || Manager.tutBasicCount == 2) {
						rndBlue = 4;
					} else if (Manager.tutBasicCount == 3 || Manager.tutBasicCount == 4) {
						rndBlue = 3;
					}
				}
				
				if (Manager.isTutorial && double_tap_tut_enabled == true) {
					rndBlue = 3;
				}			
				
				platform = ObjectPool.instance.GetObjectForType ("Blue Brick" + rndBlue, true, new Vector3 (8.68f, yPos, pos.z));
				
				// In mode 1, child 0 is moved to set the gap. A gap roll of 0 or 3 (two in five)
				// uses gapValueBrick2 for most variants, and other rolls use -14.37. Variant 1
				// takes -12.57 or gapValueBrick1 instead.
				if (Manager.mode == 1) {
					if (rndGapBlue == 0 || rndGapBlue == 3) {
						blueSpawnMarker = platform.transform.GetChild (0).gameObject;
						
						//long brick
						if (rndBlue == 1) {
							blueSpawnMarker.transform.localPosition = new Vector3 (-0.04f, -12.57f, 0);
						} else {
							if (Manager.insaneSpeedIncreased && gapValueBrick2 != -25.8f) {
								gapValueBrick2 = -25.8f;
							}
							blueSpawnMarker.transform.localPosition = new Vector3 (0.07f, gapValueBrick2, 0);
						}
					} else {
						blueSpawnMarker = platform.transform.GetChild (0).gameObject;
						if (rndBlue == 1) {
							blueSpawnMarker.transform.localPosition = new Vector3 (-0.04f, gapValueBrick1, 0);
						} else {
							blueSpawnMarker.transform.localPosition = new Vector3 (0.07f, -14.37f, 0);
						}
					}
				}
				
				// From tutorial step 4, blue variant 3 bricks have children 1 and 3 hidden.
				if (Manager.isTutorial && Manager.tutBasicCount >= 4 && rndBlue == 3) {
					platform.transform.GetChild (1).gameObject.SetActive (false);
					platform.transform.GetChild (3).gameObject.SetActive (false);
				}
				
				// From score 25, Blue Brick0 gets a random hurdle. rndHurdleRight (1–6) lands on
				// 2, 4 or 6 half the time; a following 0–5 roll of 2 or 5 (one in three) shows
				// child 2, and any other value shows child 1. On the remaining hurdle rolls both
				// children are hidden.
				if (Manager.score >= 25 && platform.name == "Blue Brick0") {
					rndDraw = Random.Range (0, 3);
					if (rndDraw == 0 || rndDraw == 1 || rndDraw == 2) {
						rndHurdleRight = Random.Range (1, 7);
						if ((rndHurdleRight == 4 || rndHurdleRight == 6 || rndHurdleRight == 2)) {
							rndDraw = Random.Range (0, 6);
							if (rndDraw == 2 || rndDraw == 5) {
								platform.transform.GetChild (2).gameObject.SetActive (true);
								platform.transform.GetChild (1).gameObject.SetActive (false);
							} else {
								platform.transform.GetChild (1).gameObject.SetActive (true);
								platform.transform.GetChild (2).gameObject.SetActive (false);
							}
						} else {
							platform.transform.GetChild (1).gameObject.SetActive (false);
							platform.transform.GetChild (2).gameObject.SetActive (false);
						}
					}
				}
			} else {
				rndLongBrickRed = Random.Range (0, 13);
				rndGapRed = Random.Range (0, 5);
				
				if (Manager.mode == 2) {
					if (Manager.score < 25 && PlayerPrefs.GetInt ("score") < 60) {
						rndRed = Random.Range (4, 5);
					} else {
						rndRed = Random.Range (1, 3);
					}
				}
				
				if (Manager.mode == 1) {
					rndRed = 5;
				}			
				
				if (Manager.mode == 2) {
					if (rndLongBrickRed == 3 || rndLongBrickRed == 10) {
						if (Manager.score < 25 && PlayerPrefs.GetInt ("score") < 60) {
							rndRed = 3;
						} else {
							rndRed = 0;
						}
					}
				}
				
				if (Manager.isTutorial) {
					if (Manager.tutBasicCount == 1 || Manager.tutBasicCount == 2) {
						rndRed = 4;
					} else if (Manager.tutBasicCount > 2) {
						rndRed = 3;
					}
				}
				
				if (Manager.isTutorial && double_tap_tut_enabled == true) {
					rndRed = 3;
				}
				
				platform = ObjectPool.instance.GetObjectForType ("Red Brick" + rndRed, true, new Vector3 (4.36f, yPos, pos.z));

				if (Manager.mode == 1) {
					if (rndGapRed == 0 || rndGapRed == 3) {
						redSpawnMarker = platform.transform.GetChild (0).gameObject;
						//long brick
						if (rndRed == 1) {							
							redSpawnMarker.transform.localPosition = new Vector3 (-0.04f, -10.57f, 0);
						} else {
							if (Manager.insaneSpeedIncreased && gapValueBrick2 != -25.8f) {
								gapValueBrick2 = -25.8f;
							}
							redSpawnMarker.transform.localPosition = new Vector3 (0.07f, gapValueBrick2, 0);
						}
					} else {
						redSpawnMarker = platform.transform.GetChild (0).gameObject;
						if (rndRed == 1) {							
							redSpawnMarker.transform.localPosition = new Vector3 (-0.04f, gapValueBrick1, 0);
						} else {
							redSpawnMarker.transform.localPosition = new Vector3 (0.07f, -14.37f, 0);
						}
					}
				}
				
				// The first red variant 3 brick from step 4 shows children 1 and 3 and sets
				// double_tap_tut_enabled, which from then on forces variant 3 on both lanes.
				if (Manager.isTutorial && Manager.tutBasicCount >= 4 && rndRed == 3 && double_tap_tut_enabled == false) {
					platform.transform.GetChild (1).gameObject.SetActive (true);
					platform.transform.GetChild (3).gameObject.SetActive (true);
					double_tap_tut_enabled = true;
				}
				
				if (Manager.score >= 25) {
					// Hurdles on the red lane can appear on Red Brick0 and Red Brick7, with the
					// same odds as on the blue lane.
					if (platform.name == "Red Brick0" || platform.name == "Red Brick7") {
						rndDraw = Random.Range (0, 3);
						if (rndDraw == 0 || rndDraw == 1 || rndDraw == 2) {
							rndHurdleLeft = Random.Range (1, 7);
							if ((rndHurdleLeft == 4 || rndHurdleLeft == 6 || rndHurdleLeft == 2)) {
								rndDraw = Random.Range (0, 6);
								if (rndDraw == 2 || rndDraw == 5) {
									platform.transform.GetChild (2).gameObject.SetActive (true);
									platform.transform.GetChild (1).gameObject.SetActive (false);
								} else {
									platform.transform.GetChild (1).gameObject.SetActive (true);
									platform.transform.GetChild (2).gameObject.SetActive (false);
								}
							} else {
								platform.transform.GetChild (1).gameObject.SetActive (false);
								platform.transform.GetChild (2).gameObject.SetActive (false);
							}
						}
					}
				}
			}
		}
	}
	
	
	//To spawn gold stone or powerup prefab.
	void poolGoldStone ()
	{
		if (Manager.canPlay) {
			// A value of 0 puts the pickup at x 8.714, and 1 puts it at x 4.43.
			rndStone = Random.Range (0, 2);//for left of right
			rndPowerup = Random.Range (0, 3);//powerup different
			rndShowPowerup = Random.Range (0, 11);//to show powerup or not

			showGoldStone = true;
		
			// In the tutorial nothing spawns at all. Otherwise a power-up is tried on rolls of 2,
			// 5 or 10 out of 0–10, three chances in eleven.
			if (!Manager.isTutorial) {
				if (rndShowPowerup == 2 || rndShowPowerup == 5 || rndShowPowerup == 10) {
					rndlifeBox = Random.Range (0, 30);

					// A life box needs a 3-in-30 roll and a score over 90. If the roll hits but
					// the score is lower, no other power-up is tried and a gold stone appears.
					if (rndlifeBox == 27 || rndlifeBox == 11 || rndlifeBox == 6) {
						if (Manager.score > 90) {
							if (rndStone == 0) {
								lifeBox = ObjectPool.instance.GetObjectForType ("LifeBoxParent", true, new Vector3 (8.714f, 11.37f, 45.66f));
							} else {
								lifeBox = ObjectPool.instance.GetObjectForType ("LifeBoxParent", true, new Vector3 (4.43f, 11.37f, 45.66f));
							}
							showGoldStone = false;
						}
					} else if (rndPowerup == 0 && Manager.score >= 25 && Manager.mode == 2) {
						if (!Manager.stoneDestructActive) {
							if (rndStone == 0) {
								destructStone = ObjectPool.instance.GetObjectForType ("StoneDestruct", true, new Vector3 (8.714f, 6.5f, 45.66f));
							} else {
								destructStone = ObjectPool.instance.GetObjectForType ("StoneDestruct", true, new Vector3 (4.43f, 6.5f, 45.66f));
							}
							Manager.stoneDestructActive = true;
							showGoldStone = false;
						}
					} else if (rndPowerup == 1 && Manager.score >= 10) {
						if (!Manager.bridgeActive) {
							if (rndStone == 0) {
								bridgeStone = ObjectPool.instance.GetObjectForType ("BridgeStone", true, new Vector3 (8.714f, 6.5f, 45.66f));
							} else {
								bridgeStone = ObjectPool.instance.GetObjectForType ("BridgeStone", true, new Vector3 (4.43f, 6.5f, 45.66f));
							}
							Manager.bridgeActive = true;
							showGoldStone = false;
						}		
					} else if (Manager.score >= 20 && !Manager.scoremultiplyActive) {
						if (rndStone == 0) {
							scoreMultiplier = ObjectPool.instance.GetObjectForType ("Score_Multiplier", true, new Vector3 (8.714f, 6.5f, 45.66f));
						} else {
							scoreMultiplier = ObjectPool.instance.GetObjectForType ("Score_Multiplier", true, new Vector3 (4.43f, 6.5f, 45.66f));
						}
						Manager.scoremultiplyActive = true;
						showGoldStone = false;
					}
				}

				if (showGoldStone) {
					if (rndStone == 0) {
						goldStone = ObjectPool.instance.GetObjectForType ("GoldStone", true, new Vector3 (8.714f, 6.5f, 45.66f));
					} else {
						goldStone = ObjectPool.instance.GetObjectForType ("GoldStone", true, new Vector3 (4.43f, 6.5f, 45.66f));
					}
				}
			}
		}
	}
	
	//To pool buildings on the sides.
	void poolBuilding ()
	{
		if (Manager.canPlay) {
			// The integer range 1–5 picks building1 to building5, which is placed at one fixed
			// position.
			rndBuilding = Random.Range (1, 6);

			building = ObjectPool.instance.GetObjectForType ("building" + rndBuilding, true, new Vector3 (19f, -22.6f, 60.17f));
		}
	}
}
