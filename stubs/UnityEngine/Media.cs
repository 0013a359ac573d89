// Stand-in for Unity's camera, sound, particle and sprite types: no picture or sound, only their timing and state.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine._components)
                {
                    if (c is Camera camera && camera._onEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public sealed class Sprite : Object
    {
        /// <summary>Host API: a named sprite without picture.</summary>
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public sealed class AudioClip : Object
    {
        /// <summary>Host API: a named clip of the given length in seconds, without sound.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        private bool _playing;
        private double _end;
        private double _oneShotEnd;
        private AudioClip _oneShot;

        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }

        public bool isPlaying => _playing && (loop || Engine._now < _end) || Engine._now < _oneShotEnd;

        /// <summary>Host API: what is heard: the last one-shot's clip while it plays, else the played clip; null in silence.</summary>
        public AudioClip heard => Engine._now < _oneShotEnd ? _oneShot : isPlaying ? clip : null;

        public void Play()
        {
            if (clip != null && isActiveAndEnabled)
            {
                _playing = true;
                _end = Engine._now + clip.length;
            }
        }

        public void Stop()
        {
            _playing = false;
            _oneShotEnd = 0;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null && isActiveAndEnabled)
            {
                _oneShotEnd = Math.Max(_oneShotEnd, Engine._now + clip.length);
                _oneShot = clip;
            }
        }

        private void OnDisable()
        {
            Stop();
        }
    }

    public class ParticleSystem : Component
    {
        private bool _playing;
        private double _end;

        /// <summary>Seconds it stays alive after Play; set by the host.</summary>
        [field: SerializeField] public float duration { get; set; } = 1f;

        public bool isPlaying => _playing && Engine._now < _end;

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system._playing = true;
                system._end = Engine._now + system.duration;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system._playing = false;
            }
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (system.isPlaying)
                {
                    return true;
                }
            }
            return false;
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        private void OnEnable()
        {
            Play(false);
        }

        private void OnDisable()
        {
            Stop(false);
        }
    }
}
