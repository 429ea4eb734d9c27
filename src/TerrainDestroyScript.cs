using UnityEngine;

public class TerrainDestroyScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		// Matches by exact object name, not by tag.
		if(other.name == "TerrainDestroyCollider")
			Destroy(gameObject);
	}
}
