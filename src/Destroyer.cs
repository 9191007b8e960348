/*
 * Moves pooled course objects toward the player by lowering z by Manager.gameSpeed on each playing
 * frame, and returns them to ObjectPool once they pass a z limit that depends on their type. The
 * object's name decides how it behaves: tyres and gold stones spin, bricks handle their tutorial
 * trigger children, and life boxes reset when reused. OnEnable sets up the state again each time
 * the pool reactivates the object, and destroy switches it from sliding to sinking. A collision
 * with a ball resets that ball's jump counters in Ball.
 */
using UnityEngine;
using UnityEngine.UI;

public class Destroyer : MonoBehaviour {

	GameObject obj,tutTrigger,tutDJumpTrigger;
	public float tyreSpeed;
	Transform trans;
	Pooler pool;
	float z,y;
	public float rotAngle = 9;
	public Animator anim;
	bool moveDown = false;
	int warnCount;

	float yAngle = 1;

	/// <summary>
	/// Runs on each reuse from the pool, so the cached y and z become the new starting point and
	/// any sinking from the object's previous use is cancelled.
	/// </summary>
	void OnEnable(){
		moveDown = false;
		obj = gameObject;
		try{
			if(!obj.GetComponent<BoxCollider>().enabled){
				obj.GetComponent<BoxCollider>().enabled = true;
			}
		}catch{}

		// Digits in the brick's name decide which children hold the tutorial triggers: names with
		// 4 or 5 use child 1, and names with 3 use children 2 and 3.
		if (obj.name.Contains ("Brick")) {
			if (obj.name.Contains ("4") || obj.name.Contains ("5")) {
				tutTrigger = gameObject.transform.GetChild (1).gameObject;
			} else if (obj.name.Contains ("3")) {
				tutTrigger = gameObject.transform.GetChild (2).gameObject;
				tutDJumpTrigger = gameObject.transform.GetChild (3).gameObject;
			}
		}
		trans = transform;
		z = trans.position.z;
		y = trans.position.y;
		tyreSpeed = 0;
		if (obj.name == "LifeBoxParent") {
			trans.GetChild (0).gameObject.SetActive (true);
			trans.GetChild (1).gameObject.GetComponent<ParticleSystem> ().Stop ();

			trans.GetChild (0).gameObject.GetComponent<BoxCollider> ().enabled = true;
			trans.GetChild (1).gameObject.SetActive (false);
			Manager.lifeBoxTriggered = false;
		}
	}
	public void setDefault(){
		anim.SetInteger ("Direction", 0);
	}	

	void Update () {
		if (Manager.canPlay) {

			if (obj.name == "tyre" || obj.name == "TopTrigger") {
				if (obj.name == "tyre") {
					trans.Rotate (new Vector3 (0, 0, rotAngle));
				}
				if (tyreSpeed == 0) {
					tyreSpeed = 0.06f;
				}
			}

			if (obj.name == "GoldStone") {
				trans.Rotate (new Vector3 (0, yAngle, 0));
			}

			if (Manager.mode == 1 || Manager.mode == 2) {
				// Objects that have no tutorial triggers throw here, and the catch skips them.
				try {
					if (!Manager.isTutorial) {
						if (tutTrigger.activeSelf == true) {
							tutTrigger.SetActive (false);
							tutDJumpTrigger.SetActive (false);
						}
					}
				} catch {
				}
				// Shatter pieces below -11.46 are parked and this script disabled, so they stop
				// moving; the rest of this frame's update would move them back from y and z.
				if (trans.position.y < -11.46f && obj.name.Contains ("shatter")) {
					trans.position = new Vector3 (-7.1f, 5.445118f, 42.72448f);
					obj.GetComponent<Destroyer> ().enabled = false;
					return;
				}
				// The limits differ by type: gold stones leave at z 6.5, buildings at 0.46, and
				// everything else at -26.9.
				if (obj.name == "GoldStone") {
					if (trans.position.z < 6.5f) {
						ObjectPool.instance.BackToPool (obj);
					}
				} else if (obj.name.Contains ("building")) {
					if (trans.position.z < 0.46f) {
						ObjectPool.instance.BackToPool (obj);
					}
				} 
				else {
					if (trans.position.z < -26.9f) {
						ObjectPool.instance.BackToPool (obj);
					}
				}

				if (obj.name.Contains ("Brick") && obj.name.Contains ("0")) {
					if (Manager.removeAllBarriers) {
						obj.transform.GetChild (1).gameObject.SetActive (false);
						obj.transform.GetChild (2).gameObject.SetActive (false);
					}
				}

				if (moveDown) {
					y -= Manager.gameSpeed;
				}
				// Position is rebuilt from the cached y and z each frame, so changes to y or z
				// from physics or elsewhere are overwritten. Because z is lowered after this
				// write, each move shows up one frame later.
				trans.position = new Vector3 (trans.position.x, y, z);
				// Gold stones stop while Manager.increaseGoldStones is set, and life boxes stop
				// once triggered; buildings keep sliding even while they sink.
				if (obj.name == "GoldStone") {
					if (!Manager.increaseGoldStones) {
						if (!moveDown) {
							z -= Manager.gameSpeed;
						}
					}
				} else if (obj.name == "LifeBoxParent") {
					if (!Manager.lifeBoxTriggered) {
						if (!moveDown) {
							z -= Manager.gameSpeed;
						}
					}
				} else if (obj.name.Contains ("building")) {
					z -= Manager.gameSpeed; 
				}  
				else {
					if (!moveDown) {
						z -= Manager.gameSpeed;
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs even when play is stopped, so a landing always re-arms that side's jumps.
	/// </summary>
	void OnCollisionEnter(Collision other){
		if(other.gameObject.tag == "PlayerRight"){
			Ball.rightJumps = 0;
			Ball.canJumpRight = true;
		}else if (other.gameObject.tag == "PlayerLeft"){
			Ball.leftJumps = 0;
			Ball.canJumpLeft = true;
		}
		if (Manager.canPlay) {
			if (obj.name.Contains ("Brick")) {
				if (other.gameObject.tag.Contains ("Player")) {
					Manager.playBounce = true;
				}
			}
		}
	}
	void OnTriggerEnter(Collider other){
	}
	/// <summary>
	/// Clears the warn animation and makes Update sink the object by gameSpeed each frame, which
	/// freezes z for every type except buildings.
	/// </summary>
	void destroy(){
		gameObject.GetComponent<Animator> ().SetInteger ("warn", 0);
		moveDown = true;
	}
}
