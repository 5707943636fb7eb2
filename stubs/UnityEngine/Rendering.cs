// Stand-in for the Unity engine (UnityEngine): camera, renderers, sprites, animator, particles and audio.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        // The first enabled camera on an active scene object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.gameObjects)
                    if (go.tag == "MainCamera" && go.Live && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        public float aspect => Screen.width / (float)Screen.height;

        /// <summary>
        /// This stub always maps orthographically, even when orthographic is false, unlike Unity,
        /// which projects through the perspective frustum then.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                               c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            return new Vector3(((w.x - c.x) / (orthographicSize * aspect) + 1f) / 2f * Screen.width,
                               ((w.y - c.y) / orthographicSize + 1f) / 2f * Screen.height, w.z - c.z);
        }

        internal Bounds ViewBounds()
        {
            var c = transform.position;
            return new Bounds(new Vector3(c.x, c.y, 0), new Vector3(2 * orthographicSize * aspect, 2 * orthographicSize, 1e7f));
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        [NonSerialized] internal bool visible;
        internal virtual Vector2 Size => Vector2.one;

        // Position ± half the (sprite) size through the lossy scale.
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var size = Size;
                // Rotation is ignored in this stub, unlike Unity, whose world bounds enclose the
                // rotated sprite.
                return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        internal override Vector2 Size => sprite != null ? (Vector2)sprite.bounds.size : Vector2.one;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector2 pivot { get; private set; }
        /// <summary>
        /// Centred on zero whatever the pivot in this stub, unlike Unity, where the bounds shift
        /// with the pivot, so a bottom-left pivot puts the centre at half the size.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

        // Stand-in: a blank sprite of the given size in pixels (100 pixels = 1 unit).
        public Sprite(string name, float width = 100f, float height = 100f)
        {
            this.name = name;
            rect = new Rect(0, 0, width, height);
            pivot = new Vector2(width / 2, height / 2);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite(texture != null ? texture.name : "", rect.width, rect.height)
            { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    public class RuntimeAnimatorController : Object { }

    // No controller assets exist here, so an animator has no parameters and runs no states:
    // setting a parameter is ignored, as Unity ignores an unknown name.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        public AnimatorControllerParameter[] parameters => new AnimatorControllerParameter[0];

        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name ?? "") h = (h ^ c) * 16777619;
            return (int)h;
        }

        public void SetBool(string name, bool v) { }
        public void SetFloat(string name, float v) { }
        public void SetTrigger(string name) { }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { }
    }

    // Plays for `duration` seconds of scaled time (forever when looping), from activation when playOnAwake.
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] double startedAt = double.NaN;

        public bool isPlaying => !double.IsNaN(startedAt) && (loop || Time.timeD - startedAt < duration);
        public void Play() => startedAt = Time.timeD;
        public void Stop() => startedAt = double.NaN;
        internal override void Activate() { if (playOnAwake) Play(); }
    }

    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? samples / (float)frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    // Playback time runs on real (unscaled) time; a clip that is not looped stops at its end.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] double startedAt = double.NaN;
        [NonSerialized] float pausedAt;

        public bool isPlaying
        {
            get
            {
                if (double.IsNaN(startedAt) || clip == null) return false;
                if (!loop && Time.realtime - startedAt >= clip.length) { startedAt = double.NaN; pausedAt = 0; return false; }
                return true;
            }
        }

        public float time
        {
            get => isPlaying ? (float)((Time.realtime - startedAt) % Math.Max(clip.length, 1e-6f)) : pausedAt;
            set { if (isPlaying) startedAt = Time.realtime - value; else pausedAt = value; }
        }

        public void Play() { startedAt = Time.realtime - pausedAt; pausedAt = 0; Log("play"); }
        public void Pause() { if (isPlaying) { pausedAt = time; startedAt = double.NaN; Log("pause"); } }
        public void Stop() { startedAt = double.NaN; pausedAt = 0; Log("stop"); }
        // Sound is a device: the stand-in only logs what it plays, pauses and stops.
        void Log(string what) { if (clip != null) Debug.Log("Audio " + what + " " + clip.name + " at volume " + volume.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        internal override void Activate() { if (playOnAwake && clip != null) Play(); }
    }
}
