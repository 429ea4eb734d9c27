/*
 * Moves the camera toward a chosen target plus an offset and eases the main camera's orthographic
 * size toward a chosen size. Start records the starting size. MoveCameraToRabbit or
 * MoveCameraToPlanet set what to follow, ZoomIn or ZoomOut set the target size, and Update moves
 * both toward their targets each frame.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    public Transform Rabbit;
    public float XOffset = 5f;
    public float YOffset = 1.5f;
    public int Speed = 20;
    public float ZoomOutSize = 7f;

	// Use this for initialization
	void Start () 
    {
        _targetVector = this.transform.position;

        // Narrower screens (aspect below 1.4, e.g. 4:3 at about 1.33) start at size 6 and zoom out
        // to 7.5.
        if (Camera.main.aspect < 1.4f)
        {
            Camera.main.orthographicSize = 6;
            ZoomOutSize = 7.5f;
        }
        _initialZoomInSize = Camera.main.orthographicSize;
        _targetZoomInSize = _initialZoomInSize;
	}

    private Transform _target;
    private Vector3 _targetVector;
    private float _initialZoomInSize;
    private float _targetZoomInSize;
    void Update()
    {
        float moveDelta = Speed * Time.deltaTime;

        if (_target != null)
        {
            // Only x and y follow the target, and the camera keeps its own z; until a target is
            // set, it stays at the position recorded in Start.
            _targetVector = new Vector3(_target.position.x + XOffset, _target.position.y + YOffset, this.transform.position.z);
        }

        this.transform.position = Vector3.MoveTowards(this.transform.position, _targetVector, moveDelta);

        if (_targetZoomInSize != Camera.main.orthographicSize)
        {
            // Zoom changes at a third of the movement speed, e.g. 20 / 3 ≈ 6.7 size units per
            // second.
            Camera.main.orthographicSize = Mathf.MoveTowards(Camera.main.orthographicSize, _targetZoomInSize, Speed*Time.deltaTime/3);
        }
    }

    public void MoveCameraToRabbit()
    {
        _target = Rabbit;
    }

    public void MoveCameraToPlanet()
    {
        // Follows whatever the rabbit is attached to; if the rabbit has no parent, the current
        // target is kept.
        if (Rabbit.transform.parent != null)
        {
            _target = Rabbit.parent.transform;
        }
    }

    public void ZoomIn()
    {
        _targetZoomInSize = _initialZoomInSize;
    }

    public void ZoomOut()
    {
        _targetZoomInSize = ZoomOutSize;
    }

    void SetZoom(float z)
    {
        Camera.main.orthographicSize = z;
    }
}
