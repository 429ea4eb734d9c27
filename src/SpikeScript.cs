/*
 * When a Rabbit-tagged object hits the spike, plays the hit animation on the RabbitScript found on
 * that object or a parent, then ends the game through it one second later.
 */
using UnityEngine;

public class SpikeScript : MonoBehaviour {

    private RabbitScript _rabbitScript;

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.CompareTag("Rabbit"))
        {
            _rabbitScript = coll.gameObject.GetComponentInParent<RabbitScript>();
            _rabbitScript.SkeletonAnim.state.SetAnimation(0, "hit", false);
            _rabbitScript.SkeletonAnim.state.TimeScale = 1;
            Invoke("DoGameOver", 1);
        }
    }

    private void DoGameOver()
    {
        _rabbitScript.GameOverFromSpike();
    }
}
