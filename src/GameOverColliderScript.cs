/*
 * Follows the rabbit's x each frame while keeping its own height, and loads the game-over scene
 * once the rabbit reference is gone.
 */
using UnityEngine;

public class GameOverColliderScript : MonoBehaviour {

    public Transform Rabbit;
	// Update is called once per frame
	void Update () {
        if (Rabbit == null)
        {
            Application.LoadLevel("GameOverScene");
            return;
        }

        this.transform.position = new Vector3(Rabbit.position.x, this.transform.position.y, this.transform.position.z);
	}
}
