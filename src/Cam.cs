/*
 * Keeps the camera at the target's x and z minus myPos, with its height unchanged.
 */
using UnityEngine;

public class Cam : MonoBehaviour {

	public Vector3 myPos;
	public Transform myPlay;
	public void Update() {
		transform.position = new Vector3(myPlay.position.x-myPos.x, transform.position.y, myPlay.position.z- myPos.z);
	}
}
