/*
 * Keeps the camera's z at the player's z plus the offset taken at start, leaving x and y fixed,
 * and only while play is running.
 */
using UnityEngine;

public class CameraSetter : MonoBehaviour {

    public int reset;
    public GameObject dummy;
    public GameObject camra;
    public GameObject player;
    Vector3 offset;

    void Start()
    {
        offset = transform.position - player.transform.position;
    }

   
    /// <summary>
    /// LateUpdate runs after the ball has moved in this frame.
    /// </summary>
    void LateUpdate()
    {
        if (Manager.canPlay)
            transform.position = new Vector3(transform.position.x, transform.position.y, player.transform.position.z + offset.z);
    }
    void OnPreRender()
    {
    }
    void OnPostRender()
    {
    }
}
