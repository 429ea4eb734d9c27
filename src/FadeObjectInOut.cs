using System.Collections;
using UnityEngine;

/// <summary>
/// Fades the object out: the alpha of its own and its children's renderers goes down to 0.
/// </summary>
public class FadeObjectInOut : MonoBehaviour
{
    public void FadeOut(float seconds)
    {
        StartCoroutine(Fade(seconds));
    }

    private IEnumerator Fade(float seconds)
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        float alpha = 1;
        while (alpha > 0)
        {
            // Game time, so a pause holds the fade too.
            alpha = Mathf.MoveTowards(alpha, 0, Time.deltaTime / seconds);
            foreach (Renderer fading in renderers)
            {
                Color color = fading.material.color;
                color.a = alpha;
                fading.material.color = color;
            }
            yield return null;
        }
    }
}
