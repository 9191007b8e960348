/*
 * Spawns pooled pieces when this object enters trigger markers, while Manager.canPlay is true. A
 * "Red Instantiate" marker requests pool entry 1 and a "Blue Instantiate" marker requests entry 0,
 * both placed at the marker's position.
 */
using UnityEngine;

public class Instantiator : MonoBehaviour {

    /// <summary>
    /// Each flag allows one spawn per colour. Both are cleared when the object leaves any collider
    /// whose tag contains "Instantiate", so each colour spawns at most once until the object exits
    /// one.
    /// </summary>
    private bool redInstantiated = false;
    private bool blueInstantiated = false;

    private bool comboSet = false;
    public static string direction;
    public static bool rotate;

    // Use this for initialization
    void Start () {
        // direction and rotate are static, so they are reset here when the scene starts.
        rotate = false;
        redInstantiated = false;
        blueInstantiated = false;
        comboSet = false;
    }
	
	void Updatesa () {
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            rotate = true;
            direction = "right";
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            direction = "left";
            rotate = true;
        }
	}
    
    void OnTriggerEnter(Collider other)
    {
        if (Manager.canPlay)
        {
            if (other.gameObject.tag == "Red Instantiate")
            {
                if (!redInstantiated)
                {
                    GameObject obj = other.gameObject;
                    Camera.main.GetComponent<Pooler>().getFromPool(1, obj.transform.position);
                    redInstantiated = true;
                }
            }
            else if (other.gameObject.tag == "Blue Instantiate")
            {
                if (!blueInstantiated)
                {
                    GameObject obj = other.gameObject;

                    Camera.main.GetComponent<Pooler>().getFromPool(0, obj.transform.position);
                    blueInstantiated = true;
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag.Contains("Instantiate"))
        {
            blueInstantiated = false;
            redInstantiated = false;
        }
    }
}
