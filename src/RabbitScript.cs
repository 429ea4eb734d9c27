/*
 * Controls the player character, which hops between objects tagged Planet. On landing it becomes a
 * kinematic child of the planet. Releasing space or the mouse launches it outward from the
 * planet's centre, and a later release in flight gives one double jump. Score builds from forward
 * horizontal distance during each flight and is added to TotalScore at each landing. An air slider
 * drains during flight, and game over (no air left, the GameOverCollider, or a spike) saves
 * TotalScore to PlayerPrefs and loads NextLevel. Awake finds the UI and particle objects, and
 * Start applies clothing attachments saved in PlayerPrefs to the Spine skeleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClothesAttribute
{
    public string SlotName { get; set; }

    public string SlotPrefName { get; set; }

    public string AttachmentName { get; set; }
}

public class RabbitScript : MonoBehaviour
{
    /// <summary>
    /// Null when the main camera has no CameraScript; the landing path and the launch path check
    /// for this before moving the camera.
    /// </summary>
    private CameraScript _camera;
    public string NextLevel = "GameOverScene";
	public GameObject Hud;
	/// <summary>
	/// True while the rabbit sits kinematic on a planet, and false from launch until the next
	/// planet collision; it decides whether a release is a jump or a double jump.
	/// </summary>
	public bool _landed;
	/// <summary>
	/// Impulse size of a normal jump; the double jump is clamped to 1.5 times this value.
	/// </summary>
	public float MaxJumpStrength = 20;
	public Rigidbody2D _rigidBody;
    private MeshRenderer _meshRenderer;
    private PolygonCollider2D _polygonCollider;
    /// <summary>
    /// Set at launch and cleared once the double jump is used; while it is false,
    /// DoubleJumpMultiplier also scales the distance score.
    /// </summary>
    private bool _canDoubleJump;
    private PlanetScript _parentPlanet;
    /// <summary>
    /// False until the first planet landing, which resets both scores instead of adding the flight
    /// score to TotalScore.
    /// </summary>
    private bool _hasStartedMoving = false;

    public int TotalScore;
    /// <summary>
    /// Points of the current flight, shown on the PartScore text and moved into TotalScore at the
    /// next landing.
    /// </summary>
    private int _score;
    /// <summary>
    /// Only x is used: it is the reference point for distance scoring, reset to the planet's
    /// position on landing and moved forward as whole points are awarded.
    /// </summary>
    private Vector3 _lastParentPosition;
    private Text _scoreText;
    private Text _partScoreText;
    private Slider _airSlider;
    /// <summary>
    /// Grace countdown in seconds before air starts draining; it is set only in Awake, so the delay
    /// covers the first flight time of the scene, not each jump.
    /// </summary>
    private float _airUseTimer;

    public float TimeMultiplier = 1;

    public float DoubleJumpMultiplier = 1;

    public float DistanceMultiplier = 1;

    public float InitialAir = 0.6f;

    /// <summary>
    /// Slider units drained per second of flight after the grace time; for example, the default 0.6
    /// of air lasts 0.6 / 0.05 = 12 seconds of drain.
    /// </summary>
    private float _airUseAmount = 0.05f;

    public float AirUseDelay = 1;

    private GameObject _groundHitParticles;
    private GameObject _doubleJumpStartParticles;
    private GameObject _jumpAuraParticles;

    public SkeletonAnimation SkeletonAnim;

    private AudioSource _audioSource;
    public AudioClip JumpSound;
    public AudioClip LandingSound;
    public AudioClip BubbleSound;
    public AudioClip ExplodeSound;

    /// <summary>
    /// Stays true from Start until the first collision of any kind, and keeps the in-flight
    /// rotation from following velocity until then.
    /// </summary>
    private bool _firstTime = false;

    // Use this for initialization
    void Awake()
    {
		_landed = false;
        _canDoubleJump = false;
        _rigidBody = GetComponent<Rigidbody2D>();
        _meshRenderer = GetComponent<MeshRenderer>();
        _polygonCollider = GetComponent<PolygonCollider2D>();
        _camera = Camera.main.GetComponent<CameraScript>();
        _hasStartedMoving = false;
        TotalScore = 0;
        _score = 0;

        // UI objects are found by scene name; a missing object leaves its field null.
        GameObject go = GameObject.Find("Score");
        _scoreText = go != null ? go.GetComponentInChildren<Text>() : null;

        GameObject partGo = GameObject.Find("PartScore");
        if (partGo != null)
        {
            _partScoreText = partGo.GetComponentInChildren<Text>();
            // The part score stays hidden until points are earned in flight.
            _partScoreText.enabled = false;
        }

        GameObject air = GameObject.Find("AirSlider");
        if (air != null)
        {
            _airSlider = air.GetComponentInChildren<Slider>();
            _airSlider.value = InitialAir;
        }

        _airUseTimer = AirUseDelay;

        // These three child objects must exist, because FindChild returns null for a missing child
        // and reading .gameObject from null throws.
        _groundHitParticles = transform.FindChild("GroundHitParticles").gameObject;
        _doubleJumpStartParticles = transform.FindChild("DoubleJumpStartParticles").gameObject;
        _jumpAuraParticles = transform.FindChild("JumpAuraParticles").gameObject;

        _lastParentPosition = Vector3.zero;

        SkeletonAnim = GetComponent<SkeletonAnimation>();

        // Sounds play through the main camera's AudioSource, the same one SoundMachine uses.
        _audioSource = Camera.main.GetComponent<AudioSource>();
    }

    void Start()
    {
        LoadAttachmentsFromPrefs();

        _firstTime = true;
    }
	
	void OnCollisionEnter2D(Collision2D coll)
    {
        // Any collision clears this flag, including non-planet ones.
        _firstTime = false;

        if (coll.gameObject.CompareTag("Planet"))
		{
			_landed = true;

			// Zeroing velocity and making the body kinematic takes the rabbit out of physics, so
			// as a child it moves with the planet.
			_rigidBody.velocity = new Vector2(0, 0);
			_rigidBody.isKinematic = true;

			transform.parent = coll.gameObject.transform;
			_parentPlanet = transform.parent.GetComponent<PlanetScript>();
			transform.position = coll.contacts[0].point;
			// Turns the rabbit to face away from the planet's centre; this must follow the
			// assignment of _parentPlanet, because GetJumpVector returns zero without it.
			RotateToVector(this.gameObject.transform.position + GetJumpVector());

            if (_camera != null)
            {
                _camera.MoveCameraToPlanet();
            }

            // The first landing only starts the run; each later landing adds the flight score to
            // TotalScore.
            if (_hasStartedMoving)
            {
                TotalScore += _score;
                _score = 0;
                _scoreText.text = TotalScore.ToString();
            }
            else
            {
                _hasStartedMoving = true;

                TotalScore = 0;
                _score = 0;
            }

            _partScoreText.enabled = false;

            // Distance scoring for the next flight starts from this planet's x.
            _lastParentPosition = coll.gameObject.transform.position;

            if (_groundHitParticles != null)
            {
                // Turning the particle object off and then on restarts it even when it is still
                // active from a previous landing.
                _groundHitParticles.SetActive(false);
                _groundHitParticles.SetActive(true);
            }

            SkeletonAnim.state.SetAnimation(0, "idle", true);
            SkeletonAnim.state.TimeScale = 0.3f;

            PlayOnce(LandingSound);
            
            _parentPlanet.SetTimedExplosion();
        }
        else if (coll.gameObject.name == "GameOverCollider")
        {
            GameOver();
        }
	}

    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("Bubble"))
        {
            PlayOnce(BubbleSound);
        }
    }

    public void GameOverFromSpike()
    {
        GameOver();
    }

    /// <summary>
    /// Only TotalScore is saved, so points from the flight in progress are not included.
    /// </summary>
    private void GameOver()
    {
        _meshRenderer.enabled = false;
        PlayerPrefs.SetInt("CurrentScore", TotalScore);
        Application.LoadLevel(NextLevel);
    }

    public void AddAir(float amount)
    {
        // Unity's Slider clamps value to its min and max, so extra air beyond the maximum is lost.
        _airSlider.value += amount;
    }

    void EnableCollider()
    {
        _polygonCollider.enabled = true;
    }

    void DisableCollider()
    {
        _polygonCollider.enabled = false;
    }

    /// <summary>
    /// A press only prepares the jump (stops the planet, shows the aura, zooms out); the launch
    /// happens on release.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown("space") || Input.GetMouseButtonDown(0))
        {
            // Input is ignored while the game is paused (timeScale 0) or the pointer is over a UI
            // element.
            if (Time.timeScale > 0 && !IsPointerOverUIObject())
            {
                if (_parentPlanet != null)
                {
                    _parentPlanet.Stop();
                }

                if (_jumpAuraParticles != null && _landed)
                {
                    _jumpAuraParticles.SetActive(true);
                    SkeletonAnim.state.SetAnimation(0, "jump start", false);
                    SkeletonAnim.state.TimeScale = 0.6f;
                    _camera.ZoomOut();
                }
            }
        }

        if (Input.GetKeyUp("space") || Input.GetMouseButtonUp(0))
        {
            if (Time.timeScale > 0 && !IsPointerOverUIObject())
            {
                // This class never clears _parentPlanet or transform.parent, so a release in
                // mid-air still acts on the last planet landed on.
                if (_parentPlanet != null)
                {
                    _parentPlanet.Spin();
                    _parentPlanet.Explode(0.02f);
                }

                // This check runs before the landed branch: on the release that launches, _landed
                // is still true here, so the double jump is skipped and only then enabled below.
                // Reversed, one release would jump and double-jump at once.
                if (!_landed && _canDoubleJump)
                {
                    _canDoubleJump = false;
                    // Clearing vertical speed first makes the double jump the same height whether
                    // the rabbit was rising or falling.
                    _rigidBody.velocity = new Vector2(_rigidBody.velocity.x, 0);
                    _rigidBody.AddForce(GetDoubleJumpVector(), ForceMode2D.Impulse);
                    if (_doubleJumpStartParticles != null)
                    {
                        _doubleJumpStartParticles.SetActive(false);
                        _doubleJumpStartParticles.SetActive(true);
                    }

                    SkeletonAnim.state.SetAnimation(0, "jump", false);
                    SkeletonAnim.state.TimeScale = 1;

                    PlayOnce(JumpSound);
                }

                if (_landed)
                {
                    // The body must stop being kinematic before AddForce, or the impulse would not
                    // move it.
                    _rigidBody.isKinematic = false;
                    _rigidBody.AddForce(GetJumpVector(), ForceMode2D.Impulse);

                    if (_jumpAuraParticles != null)
                    {
                        _jumpAuraParticles.SetActive(false);
                    }

                    if (_camera != null)
                    {
                        _camera.MoveCameraToRabbit();
                    }

                    // The collider stays off for 0.1 s after launch so the rabbit does not collide
                    // at once with the planet it is leaving.
                    DisableCollider();
                    _landed = false;
                    _canDoubleJump = true;

                    Invoke("EnableCollider", 0.1f);

                    SkeletonAnim.state.SetAnimation(0, "jump", false);
                    SkeletonAnim.state.TimeScale = 1;

                    PlayOnce(JumpSound);
                }

                if(transform.parent != null)
                {
                    _camera.ZoomIn();
                }
            }
        }

		if(!_landed)
		{
            var orientVector = GetFlyOrientationVector();
            // Faces the direction of travel, except before the first collision.
            if (!_firstTime)
            {
                RotateToVector(this.gameObject.transform.position + orientVector);
            }

            Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + orientVector * 10, Color.magenta);

            // Only forward travel past the reference x scores; moving backward gives zero or
            // negative diff and no points.
            float diff = this.gameObject.transform.position.x - _lastParentPosition.x;
            if(diff > 0 && Time.timeScale > 0)
            {
                // Adds only the distance gained since the last point scored, so the frame rate
                // doesn't count; a part of a point waits for a later frame. After the double jump
                // is used, DoubleJumpMultiplier applies.
                float multiplier = DistanceMultiplier * (_canDoubleJump ? 1 : DoubleJumpMultiplier);
                // Example: with diff 2.7 and multiplier 1, the rabbit gets 2 points and the
                // reference moves 2, so 0.7 carries over. With multiplier 3, diff 0.5 gives 1
                // point and moves the reference by 1/3.
                int points = (int)(diff * multiplier);
                _score += points;
                _lastParentPosition.x += points / multiplier;
                _partScoreText.text = _score.ToString();
                _partScoreText.enabled = true;
            }
            
            if (_airSlider != null)
            {
                // The grace timer counts down only while airborne; after it reaches zero, air
                // drains every airborne frame.
                if (_airUseTimer > 0)
                {
                    _airUseTimer -= Time.deltaTime;
                }
                else
                {
                    _airSlider.value -= Time.deltaTime * _airUseAmount;
                }
                
            }
		}

        // Checked every frame, landed or not.
        if (_airSlider != null && _airSlider.value <= 0)
        {
            GameOver();
        }

        // These debug lines appear only in the editor's Scene view, or in the Game view with
        // gizmos on.
        Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + GetDoubleJumpVector(), Color.cyan);
        Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + GetFlyOrientationVector() * 20, Color.blue);
        Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + GetJumpVector(), Color.black);
	}

    private Vector3 GetFlyOrientationVector()
    {
        // Gives a unit vector along the velocity, or zero when the rabbit is not moving.
        Vector3 normalizedVelocity = new Vector3(_rigidBody.velocity.normalized.x, _rigidBody.velocity.normalized.y, 0);

        return normalizedVelocity;
    }

    private Vector3 GetJumpVector()
    {
        // Points from the planet's centre through the rabbit, scaled to MaxJumpStrength. Example:
        // offset (3,4) normalises to (0.6,0.8), which times 20 gives (12,16). The result is zero
        // with no planet.
        return _parentPlanet != null ? (this.gameObject.transform.position - _parentPlanet.transform.position).normalized * MaxJumpStrength : Vector3.zero;
    }

    private Vector3 GetDoubleJumpVector()
    {
        // Always world up, not relative to the planet: 100 is clamped to 1.5 × MaxJumpStrength,
        // which gives 30 with the default of 20.
        Vector3 force = Vector3.up * 100;
        return Vector3.ClampMagnitude(force, MaxJumpStrength * 1.5f);
    }

    /// <summary>
    /// Takes a target point, not a direction, so callers add the current position. The -90 makes
    /// the sprite's up axis face the target: a target straight above gives angle 90 and a rotation
    /// of 0.
    /// </summary>
    void RotateToVector (Vector3 d)
    {
        Vector3 relative = d - transform.position;
        float angle = Mathf.Atan2(relative.y, relative.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
    }

    public void PlayOnce(AudioClip clip)
    {
        if(clip != null && _audioSource != null)
        {
            // Sound plays unless the Sound pref exists and is not 1, the same rule SoundMachine
            // uses.
            if (!PlayerPrefs.HasKey("Sound") || PlayerPrefs.GetInt("Sound") == 1)
            {
                _audioSource.PlayOneShot(clip);
            }
        }
    }

    private void SetAttachment(string slotName, string attachmentName)
    {
        // An attachment name the skeleton doesn't have for that slot is ignored, so unknown saved
        // names change nothing.
        var attachment = SkeletonAnim.skeleton.GetAttachment(slotName, attachmentName);
        if (attachment != null)
        {
            SkeletonAnim.skeleton.SetAttachment(slotName, attachmentName);
        }
    }

    /// <summary>
    /// Each PlayerPrefs key maps to one skeleton slot name. A missing or empty key leaves that
    /// slot's default attachment, and renaming a key here ignores any value already saved under the
    /// old name.
    /// </summary>
    private void LoadAttachmentsFromPrefs()
    {
        string atch;

        atch = PlayerPrefs.GetString("HatSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("hat", atch);

        atch = PlayerPrefs.GetString("EyesSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("eyes", atch);

        atch = PlayerPrefs.GetString("ArmMiscSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("arm misc", atch);

        atch = PlayerPrefs.GetString("MouthSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("mouth", atch);

        atch = PlayerPrefs.GetString("CheeksSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("cheeks", atch);

        atch = PlayerPrefs.GetString("BodySlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("body", atch);

        atch = PlayerPrefs.GetString("EarLSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("ear l", atch);

        atch = PlayerPrefs.GetString("EarRightSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("ear r", atch);

        atch = PlayerPrefs.GetString("BodyMiscSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("body misc", atch);

        atch = PlayerPrefs.GetString("FaceMiscSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("face misc", atch);

        atch = PlayerPrefs.GetString("PantsLSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("pants l", atch);

        atch = PlayerPrefs.GetString("PantsRSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("pants r", atch);

        atch = PlayerPrefs.GetString("LegLSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("leg l", atch);

        atch = PlayerPrefs.GetString("LegRSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("leg r", atch);

        atch = PlayerPrefs.GetString("ArmLSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("arm l", atch);

        atch = PlayerPrefs.GetString("ArmRSlot");
        if (!string.IsNullOrEmpty(atch))
            SetAttachment("arm r", atch);
    }
    
    bool IsPointerOverUIObject()
    {
        if (UnityEngine.EventSystems.EventSystem.current != null)
        {
            // Raycasts all UI under the current mouse position; any hit counts as over UI. Without
            // an EventSystem, the result is false.
            UnityEngine.EventSystems.PointerEventData eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult> results = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
            return results.Count > 0;
        }

        return false;
    }
}
