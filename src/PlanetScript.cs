/*
 * Turns a planet's rigidbody and, for explosive planets, pulses a red tint and handles an
 * explosion. FixedUpdate rotates the planet and, once a timed explosion has turned far enough,
 * frees any rabbit child, points the camera at it and calls Explode. Explode(float) disables the
 * colliders and schedules Explode(), which ejects the rabbit, spawns a copy of its explosion
 * particles, freezes the body and starts a fade-out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlanetScript : MonoBehaviour
{
    public bool Explosive;
    
    // Use this for initialization
    void Start()
    {
        _rigidBody2D = GetComponent<Rigidbody2D>();
        _circleColliders = GetComponents<CircleCollider2D>();
        _fadeObjectInOutScript = GetComponent<FadeObjectInOut>();

        _spriteRenderers = new List<SpriteRenderer>();
        _spriteRenderers.Add(GetComponent<SpriteRenderer>());
        // Root and child sprite renderers are collected so the pulse tint covers the whole planet.
        GetComponentsInChildren<SpriteRenderer>().ToList().ForEach(t =>
        {
            _spriteRenderers.Add(t);
        });

        _pulseColorEnd = new Color(1f, .4f, .4f);
    }

    private Rigidbody2D _rigidBody2D;
    private IList<CircleCollider2D> _circleColliders;
    private FadeObjectInOut _fadeObjectInOutScript;
    private List<SpriteRenderer> _spriteRenderers;
    public bool _timedExplosion = false;
    public float _timedExplosionStartAngle = 0;
    private bool _exploded;

    // Update is called once per frame
    void FixedUpdate()
    {
        // A stopped planet starts turning again once no child named Rabbit is attached.
        if (!_rotate && !gameObject.transform.FindChild("Rabbit"))
        {
            Spin();
        }
        
        if (_rotate)
        {
            _rigidBody2D.MoveRotation(_rigidBody2D.rotation + RotateSpeed * Time.fixedDeltaTime);
        }

        if (_timedExplosion)
        {
            // Turn since SetTimedExplosion; with the 630 threshold and the default 60 degrees per
            // second, the explosion comes after about 10.5 seconds.
            float currentAngle = Mathf.Abs(Mathf.Abs(_rigidBody2D.rotation) - Mathf.Abs(_timedExplosionStartAngle));

            if (currentAngle > _timedExplosionTimerAngle)
            {
                RabbitScript rabbitScript = GetComponentInChildren<RabbitScript>();

                if (rabbitScript != null)
                {
                    // The rabbit returns to physics and is marked airborne so the camera can
                    // follow it away from the planet.
                    rabbitScript._rigidBody.isKinematic = false;
                    rabbitScript._landed = false;

                    CameraScript cameraScript = Camera.main.GetComponent<CameraScript>();

                    if (cameraScript != null)
                    {
                        cameraScript.MoveCameraToRabbit();
                    }
                }
                // Explode(float) sets _exploded, so later passes through here do nothing more.
                Explode(0.01f);
            }

        }
    }

    private bool _rotate = true;
    public float RotateSpeed = 60f;
    void Update()
    {
        if (Explosive && !_exploded)
        {
            // With a 1-second duration, lerp rises from 0 to 1 and back every 2 seconds, e.g. 0.5
            // at time 1.5.
            float lerp = Mathf.PingPong(Time.time, _pulsedDuration) / _pulsedDuration;
            // .material gives each renderer its own instance, so only this planet is tinted.
            _spriteRenderers.ForEach(t => t.material.color = Color.Lerp(_pulseColorStart, _pulseColorEnd, lerp));
        }
    }

    public void Spin()
    {
        _rotate = true;
    }

    public void Stop()
    {
        _rotate = false;
    }

    public void SetTimedExplosion()
    {
        if (Explosive)
        {
            _timedExplosion = true;
            _timedExplosionStartAngle = _rigidBody2D.rotation;
        }
    }

    public void Explode(float time)
    {
        if (Explosive && !_exploded)
        {
            foreach (CircleCollider2D circleCollider in _circleColliders)
            {
                // Colliders go off at once, while the effects wait for the Invoke delay.
                circleCollider.enabled = false;
            }
            // Invoke calls by name, so this reaches the parameterless Explode after the given
            // time.
            Invoke("Explode", time);
            _exploded = true;
        }
    }

    private Color _pulseColorStart = Color.white;
    private Color _pulseColorEnd = Color.red;
    private float _pulsedDuration = 1F;
    private float _timedExplosionTimerAngle = 630;

    void Explode()
    {
        Transform rabbitTransform = gameObject.transform.FindChild("Rabbit");

        // Only a rabbit parented directly to this planet is ejected.
        if (rabbitTransform != null && rabbitTransform.parent.transform == gameObject.transform)
        {
            RabbitScript rabbit = rabbitTransform.GetComponent<RabbitScript>();

            rabbit.PlayOnce(rabbit.ExplodeSound);

            rabbitTransform.parent = null;

            // The rabbit's particle child is cloned rather than moved, then placed at the planet
            // and left unparented.
            GameObject explodingParticles = (GameObject)Instantiate(rabbitTransform.gameObject.transform.FindChild("ExplosionParticles").gameObject);

            if (explodingParticles != null)
            {
                explodingParticles.transform.position = transform.position;
                explodingParticles.SetActive(true);

                ParticleSystem ps = explodingParticles.GetComponent<ParticleSystem>();

                if (ps != null)
                {
                    ps.gameObject.AddComponent<CFX_AutoStopLoopedEffect>();
                    ps.gameObject.AddComponent<CFX_AutoDestructShuriken>();
                    ps.Play();
                }

                explodingParticles.gameObject.transform.parent = null;  
            }
        }

        
        Invoke("FadeOut", 0.4f);
        // The planet stops moving under physics, and fading starts 0.4 seconds after the
        // explosion.
        _rigidBody2D.isKinematic = true;
    }

    void FadeOut()
    {
        _fadeObjectInOutScript.FadeOut(0.4f);
    }
}
