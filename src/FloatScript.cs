using UnityEngine;

public class FloatScript : MonoBehaviour {
	// Frequency
	private float randomInterval;
	private float frequencyMin = 1f;
	private float frequencyMax = 2f;

	// Magnitude
	private float magnitude = 0.3f;


	// Use this for initialization
	void Start () 
	{
		// Each object gets its own frequency between 1 and 2, so they bob out of step.
		randomInterval = Random.Range (frequencyMin, frequencyMax);
	}
	
	// Update is called once per frame
	void Update () 
	{
		this.transform.position += new Vector3 (0, Mathf.Cos (Time.time*randomInterval) * magnitude,0);
		// Tilt follows the same cosine as the bob, at most a sixth of a degree per frame.
		this.transform.eulerAngles += new Vector3(0, 0, Mathf.Cos (Time.time*randomInterval)/6);
		
	}


}
