using UnityEngine;

/// <summary>
/// Both callbacks are empty, so the component adds no per-frame work.
/// </summary>
public class Platform : MonoBehaviour
{
	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame.
	private void Update ()
	{
	}
}
