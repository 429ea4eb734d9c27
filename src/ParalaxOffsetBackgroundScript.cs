/*
 * Scrolls the shared material's main texture offset a little each frame. When a camera is
 * assigned, it also shifts the offset by the camera's position for a parallax effect, wrapped into
 * 0 to 1. _savedOffset accumulates only the steady drift, and OnDisable writes that back without
 * the camera term.
 */
using UnityEngine;

public class ParalaxOffsetBackgroundScript : MonoBehaviour
{

    public Transform Camera;
    public float ScrollSpeed = .05f;

    private Vector2 _savedOffset;
    private Renderer _renderer;

    // Use this for initialization
    void Start()
    {
        _renderer = GetComponent<Renderer>();
        // sharedMaterial is shared by every renderer using it, so these offset changes show on all
        // of them.
        _savedOffset = _renderer.sharedMaterial.GetTextureOffset("_MainTex");
    }

    // Update is called once per frame
    void Update()
    {
        // Drift is ScrollSpeed / 150 per frame, e.g. 0.05 / 150 ≈ 0.00033, so its speed follows
        // the frame rate.
        _savedOffset.x += ScrollSpeed/150;

        float x = _savedOffset.x;
        float y = _savedOffset.y;

        if (Camera != null)
        {
            // Repeat wraps the offset into 0 to 1, e.g. 0.3 + 12 × 0.05 = 0.9, and 0.3 + 20 × 0.05
            // = 1.3 becomes 0.3.
            x = Mathf.Repeat(_savedOffset.x + Camera.position.x*ScrollSpeed, 1f);
            y = Mathf.Repeat(_savedOffset.y + Camera.position.y*ScrollSpeed, 1f);

            if (x > 1f)
            {
                x--;
            }
            if (y > 1f)
            {
                y--;
            }
        }

        _renderer.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(x, y));
    }

    void OnDisable()
    {
        _renderer.sharedMaterial.SetTextureOffset("_MainTex", _savedOffset);
    }
}
