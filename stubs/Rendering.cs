// Stand-in for the engine's renderers, materials, particles and sound device: nothing is drawn, and
// each sound that starts is written out as one line naming its clip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        public Material()
        {
        }

        public Material(Material source)
        {
            color = source.color;
            _offsets = new Dictionary<string, Vector2>(source._offsets);
        }

        public Vector2 GetTextureOffset(string name) => _offsets.TryGetValue(name, out Vector2 offset) ? offset : Vector2.zero;

        public void SetTextureOffset(string name, Vector2 value)
        {
            _offsets[name] = value;
        }
    }

    public class Renderer : Behaviour
    {
        public Material sharedMaterial = new Material();
        private bool _ownMaterial;

        // The renderer's own copy of sharedMaterial, made on first use.
        public Material material
        {
            get
            {
                if (!_ownMaterial)
                {
                    sharedMaterial = new Material(sharedMaterial);
                    _ownMaterial = true;
                }
                return sharedMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    // A blank placeholder: a name and no sound.
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        private float _volume = 1;

        public float volume
        {
            get { return _volume; }
            set { _volume = Math.Clamp(value, 0, 1); }
        }

        public void Play() => Sound(clip);

        public void PlayOneShot(AudioClip clip) => Sound(clip);

        private void Sound(AudioClip played)
        {
            if (!mute)
            {
                // Volume plays no part: a source at volume 0 still writes its line, where Unity
                // would play it silently.
                Console.WriteLine("sound " + played.name);
            }
        }
    }
}
