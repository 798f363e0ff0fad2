// Stand-in for Unity's engine: Sprite, AudioClip, AudioSource, Rigidbody2D, ParticleSystem and the
// inspector attributes. No rendering, sound output or real physics. Not Unity's code.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect;

        public Sprite(string name, float width, float height)
        {
            this.name = name;
            rect = new Rect(0f, 0f, width, height);
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>
    /// Plays for the clip's length, or until stopped when looping.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        float startedAt;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.unscaledTime;
        }

        public void Stop() { playing = false; }
    }

    public enum ForceMode2D
    {
        Impulse
    }

    /// <summary>
    /// While simulated, moves its object by its velocity under gravity every frame.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public const float Gravity = 981f;

        public float gravityScale = 1f;
        public bool simulated = true;
        public Vector2 velocity;

        /// <summary>
        /// An impulse on a body of unit mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity = velocity + force;
        }

        internal void Simulate(float deltaTime)
        {
            if (!simulated || deltaTime <= 0f) return;
            velocity.y -= Gravity * gravityScale * deltaTime;
            transform.localPosition = transform.localPosition + (Vector3)(velocity * deltaTime);
        }
    }

    public class ParticleSystem : Component
    {
        public float time;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
