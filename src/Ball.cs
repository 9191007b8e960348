/*
 * Drives the two player balls from touch input, with two control schemes chosen by Manager.mode.
 * In modes 1 and 2 the balls spin in place. Each half of the screen makes one ball jump, with a
 * two-jump limit that Destroyer resets when a ball lands. The destroy-stone power is shown by
 * stepping an animator's halo value through 1, 2 and 3 with delayed calls. In mode 3 the balls
 * roll under physics, each tap switches a ball between a turned and a straight heading, and
 * follower transforms track where the balls are on the ground. Many flags are static so Manager,
 * Destroyer, Fall_Trigger and the tutorial code can set them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour {

	GameObject ball1, ball2,managerObject;
	Transform trans1,blackTile,trans2;
	float blackTileY;
	float x1,y1,z1;
	float x2,y2,z2;
	float followX, followZ;

	//touch positions
	Vector2 firstPressPos;
	Vector2 secondPressPos;
	Vector2 currentSwipe;

	bool swiped;
	bool startMovingRight=false;
	bool startMovingLeft=false;
	bool movedLeft=false;
	bool movedRight=false;
	/// <summary>
	/// Static so Destroyer can re-arm jumping when a ball lands; jump clears them after the second
	/// jump.
	/// </summary>
	public static bool canJumpRight=false;
	public static bool canJumpLeft=false;
	/// <summary>
	/// Set from outside to fire a scripted tutorial jump; Update handles each flag and clears it in
	/// the same frame.
	/// </summary>
	public static bool tutJumpRight= false;
	public static bool tutJumpLeft = false;

	public static bool stopRotation = false;
	float forceX = 15;
	float forceY = 550;
	Rigidbody r1, r2;
	int screenWidth, screenHeight;
	float speed = 30;
	/// <summary>
	/// Jumps since the ball last hit something; Destroyer.OnCollisionEnter sets them back to zero.
	/// </summary>
	public static int rightJumps=0;
    public static int leftJumps = 0;
	float rotateAngle = 10;

    /// <summary>
    /// Turn state for mode 3: i means the first automatic move is still pending, r means the next
    /// tap turns, and s means the next tap goes straight.
    /// </summary>
    string rightNextTurn="";
    string leftNextTurn = "";

	bool followingRight = false;
	bool followingLeft = false;

	public static bool tutOver = false;

	Behaviour haloRight,haloLeft;

	GameObject freeTrailRight, freeTrailLeft;
	Transform rightFollower, leftFollower;
	Animator animRight, animLeft;

	Vector3 rightTrans,leftTrans;

	void Start () {
		managerObject = GameObject.Find ("Game_Manager");
		// Reset here because static fields keep their values across a scene reload.
		tutOver = false;

		ball1 = managerObject.GetComponent<Manager>().ballRight;
		ball2 = managerObject.GetComponent<Manager>().ballLeft;

		animRight = ball1.GetComponent<Animator> ();
		animLeft = ball2.GetComponent<Animator> ();

		// The halo is looked up by its type name and cast to Behaviour so it can be switched on
		// and off.
		haloRight = (Behaviour) ball1.GetComponent ("Halo");
		haloLeft = (Behaviour) ball2.GetComponent ("Halo");
		haloRight.enabled = false;
		haloLeft.enabled = false;

		r1 = ball1.GetComponent <Rigidbody>();
		r2 = ball2.GetComponent <Rigidbody>();

		trans1 = ball1.transform;
		trans2 = ball2.transform;

		x1 = trans1.position.x;
		x2 = trans2.position.x;
		y1 = trans1.position.y;
		y2 = trans2.position.y;
		z1 = trans1.position.z;
		z2 = trans2.position.z;

		// Mode 3 hands the balls to the physics engine, with no kinematic flag, no drag and no
		// constraints, so the pushes from moveCross keep them rolling.
		if (Manager.mode == 3) {
            rightNextTurn = "i";
            leftNextTurn = "i";

            rightTrans = trans1.right;
			leftTrans = -trans2.right;

			startMovingLeft = true;
			startMovingRight = true;

			r1.isKinematic = false;
			r2.isKinematic = false;
			r1.drag = 0;
			r2.drag = 0;
			r1.constraints = RigidbodyConstraints.None;
			r2.constraints = RigidbodyConstraints.None;

			rightFollower = managerObject.GetComponent<Manager> ().rightFollower;
			leftFollower = managerObject.GetComponent<Manager> ().leftFollower;
		}
		canJumpRight = true;
		canJumpLeft = true;
		stopRotation = false;
		// Screen width is read once; each touch is judged against half of it.
		screenWidth = Screen.width;
		screenHeight = Screen.height;
	}

	void Update () {
		if (Manager.mode == 1 || Manager.mode == 2) {
			if (tutJumpLeft) {
				jump (r2, "left");
				tutJumpLeft = false;
			}
			// jump picks the ball from its side argument, so this moves the right ball.
			if (tutJumpRight) {
				jump (r2, "right");
				tutJumpRight = false;
			}
			if (Manager.canPlay) {
				// While the power is active, the affected ball's animator starts at halo 1;
				// halo_warn switches it to 2 at 1.5 seconds before Manager.haloTime, and halo_Stop
				// switches it to 3 at haloTime.
				if (Manager.destructStoneEnable) {
					if (Manager.affectedBall == ball1) {
						if (!haloRight.enabled) {
							animRight.enabled = true;
							animRight.SetInteger ("halo", 1);
							Invoke ("halo_warn", Manager.haloTime - 1.5f);
							Invoke ("halo_Stop", Manager.haloTime);
						}
					} else if (Manager.affectedBall == ball2) {
						if (!haloLeft.enabled) {
							animLeft.enabled = true;
							animLeft.SetInteger ("halo", 1);
							Invoke ("halo_warn", Manager.haloTime - 1.5f);
							Invoke ("halo_Stop", Manager.haloTime);
						}
					}
				} else {
					if (Manager.affectedBall == ball1) {
						if (haloRight.enabled) {
							haloRight.enabled = false;
						}
					} else if (Manager.affectedBall == ball2) {
						if (haloLeft.enabled) {
							haloLeft.enabled = false;
						}
					}
				}
				// Faster game speeds lower the jump force and raise the spin. For example,
				// gameSpeed 0.2 gives 530 and 12, and 0.23 gives 495 and 14. Outside both bands
				// the last values stay, starting from 550 and 10.
				if (Manager.gameSpeed > 0.18f && Manager.gameSpeed <= 0.22f) {

					if (forceY != 530) {
						forceY = 530;
					}
					if (rotateAngle != 12) {
						rotateAngle = 12;
					}
				}
				if (Manager.gameSpeed > 0.22f && Manager.gameSpeed <= 0.24f) {

					if (forceY != 495) {
						forceY = 495;
					}
					if (rotateAngle != 14) {
						rotateAngle = 14;
					}
				}

				if (!stopRotation) {
					trans1.Rotate (new Vector3 (rotateAngle, 0, 0));
					trans2.Rotate (new Vector3 (rotateAngle, 0, 0));
				}
			}
			// In the tutorial, play can be paused while the score is above zero; the next tap
			// resumes play, counts a tutorial step and releases both bodies before jumping.
			if (Manager.canPlay || (Manager.isTutorial && Manager.score > 0)) {
				try {
					for (int i = 0; i < Input.touchCount; i++) { 
						if (Input.GetTouch (i).phase == TouchPhase.Began) {

							// Half the width is taken with integer division. On a 1080-pixel
							// screen, a touch at x 541 or more moves the right ball, and 540 or
							// less moves the left ball.
							if (Input.GetTouch (i).position.x > screenWidth / 2) {
								if (!Manager.canPlay) {
									Manager.tutBasicCount++;
									Manager.canPlay = true;
									r1.isKinematic = false;
									r2.isKinematic = false;
								}
								jump (r1, "right");
							} else {
								if (!Manager.canPlay) {
									Manager.tutBasicCount++;
									Manager.canPlay = true;
									r1.isKinematic = false;
									r2.isKinematic = false;
								}
								jump (r2, "left");
							}
						}
					}
				} catch {
				}
			}

		} else {
			if (Manager.canPlay) {
				// Followers copy each ball's x and z and keep their own height.
				rightFollower.position = new Vector3 (trans1.position.x, rightFollower.position.y, trans1.position.z);
				leftFollower.position = new Vector3 (trans2.position.x, leftFollower.position.y, trans2.position.z);

				if (startMovingRight) {

					// On the first playable frame, the initial i state sends each ball straight
					// once; after that the balls wait for taps.
					if (!movedRight) {
                            if (rightNextTurn == "i")
                            {
                                moveCrossRight(true);
                                rightNextTurn = "r";
                            }
                            
                    }
				}

				if (startMovingLeft) {

					if (!movedLeft) {
                            if (leftNextTurn == "i")
                            {
                                moveCrossLeft(true);
                                leftNextTurn = "l";
                            }
                    }
				}

				try {
					for (int i = 0; i < Input.touchCount; i++) { 
						if (Input.GetTouch (i).phase == TouchPhase.Began) {

							// Each tap toggles the state: from r or i the ball turns and s is
							// stored, and from s it goes straight and r is stored.
							if (Input.GetTouch (i).position.x > screenWidth / 2) {
								startMovingRight = true;
								movedRight = false;
                                    if (rightNextTurn == "s")
                                    {
                                        moveCrossRight(true);
                                        rightNextTurn = "r";
                                    }
                                    else
                                    {
                                        moveCrossRight(false);
                                        rightNextTurn = "s";
                                    }
                            } else {
								startMovingLeft = true;
								movedLeft = false;
                                    if (leftNextTurn == "s")
                                    {
                                        moveCrossLeft(true);
                                        leftNextTurn = "l";
                                    }
                                    else
                                    {
                                        moveCrossLeft(false);
                                        leftNextTurn = "s";
                                    }
                            }
						}
					}
				} catch {
				}
			}
		}
	}

	/// <summary>
	/// Sets a fixed yaw for the right ball and pushes it along its new forward direction: true uses
	/// -42.26 degrees and false uses 42.92. The push adds to the current velocity rather than
	/// replacing it.
	/// </summary>
	void moveCrossRight(bool straight){
		if (straight) {
            r1.isKinematic = true;
            trans1.eulerAngles = new Vector3(0, -42.26f, 0);
            r1.isKinematic = false;
			r1.AddForce (trans1.forward * Manager.crossChallengeSpeed);
		} else {
            r1.isKinematic = true;
            trans1.eulerAngles = new Vector3 (0, 42.92f, 0);
			r1.isKinematic = false;
			r1.AddForce (trans1.forward * Manager.crossChallengeSpeed);
		}
		// Clearing startMovingRight and setting movedRight keep Update from running the first move
		// again.
		startMovingRight = false;
		movedRight = true;
	}

	/// <summary>
	/// Mirror of moveCrossRight for the left ball, with yaws of 43.498 degrees when true and
	/// -48.546 when false.
	/// </summary>
	void moveCrossLeft(bool straight){
		if (straight) {
			r2.isKinematic = true;
			trans2.eulerAngles = new Vector3 (0, 43.498f, 0);
			r2.isKinematic = false;
			r2.AddForce (trans2.forward * Manager.crossChallengeSpeed);
		} else {
			r2.isKinematic = true;
			trans2.eulerAngles = new Vector3 (0, -48.546f, 0);
			r2.isKinematic = false;
			r2.AddForce (trans2.forward * Manager.crossChallengeSpeed);
		}
		startMovingLeft = false;
		movedLeft = true;
	}

	/// <summary>
	/// Zeroes the chosen ball's velocity before the upward push, so jump height does not depend on
	/// how fast the ball was falling. The second jump since the last landing blocks that side; for
	/// example, rightJumps going from 1 to 2 sets canJumpRight false.
	/// </summary>
	void jump(Rigidbody r , string side){
		if (side == "right") {
			if (canJumpRight) {
				r1.velocity = Vector3.zero;
				r1.AddForce (new Vector3 (0, forceY, 0));
				rightJumps++;
				if (rightJumps >= 2) {
					canJumpRight = false;
				}
			}
		} 
		else {
			if (canJumpLeft) {
				r2.velocity = Vector3.zero;
				r2.AddForce (new Vector3 (0, forceY, 0));
				leftJumps++;
				if (leftJumps >= 2) {
					canJumpLeft = false;
				}
			}
		}
		// Requests the whoosh sound on every call, including calls where the jump was refused.
		Manager.playWhoosh = true;
	}
	/// <summary>
	/// Both halo callbacks pick the ball from Manager.affectedBall at the moment they fire; any
	/// value other than the right ball falls to the left ball.
	/// </summary>
	void halo_warn(){
		if (Manager.affectedBall == ball1) {
			animRight.SetInteger ("halo", 2);
		} else {
			animLeft.SetInteger ("halo", 2);
		}
	}
	void halo_Stop(){
		if (Manager.affectedBall == ball1) {
			animRight.SetInteger ("halo", 3);
		} else {
			animLeft.SetInteger ("halo", 3);
		}

	}
}
