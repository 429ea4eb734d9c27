/*
 * Writes 1 into the caller's index on every call, without reading the position array.
 */
using UnityEngine;

public class AIControlled : MonoBehaviour
{

    public void ChooseSubway(ref int i, Vector3[] nextPos)
    {
        i = 1;
    }
}
