// Stand-ins for two components of the particle effects package: one stops its object's particles after
// a while, the other removes the object once they have stopped.
using UnityEngine;

public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;

    void Update()
    {
        effectDuration -= Time.deltaTime;
        if (effectDuration <= 0)
        {
            GetComponent<ParticleSystem>().Stop();
        }
    }
}

public class CFX_AutoDestructShuriken : MonoBehaviour
{
    void Update()
    {
        if (!GetComponent<ParticleSystem>().isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
