using UnityEngine;

public class SkyRotator : MonoBehaviour 
{
	[SerializeField]
	private float rotation_power_sec = 0;

	// Use this for initialization
	void Awake ()
	{
	
	}

	void Start()
	{
	}

	
	// Update is called once per frame
	void Update () 
	{

		// Degrees per second about the Y axis, scaled by frame time. For example, 30 turns 30
		// degrees each second.
		this.transform.Rotate(new Vector3(0, rotation_power_sec * Time.deltaTime, 0));

	}
}
