// Stand-in for the Unity engine's sound, animation, particle and texture classes (AudioSource,
// AudioClip, Animator, ParticleSystem, Texture2D, Sprite), written from the calls the scripts in
// src/ make. Nothing is heard or drawn: they keep the state the scripts read back.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        // For the host: a silent clip of the given length in samples.
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public AudioRolloffMode rolloffMode;
        bool playing;
        float endTime, remaining;

        public bool isPlaying { get { return playing && (loop || Time.time < endTime); } }

        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay)
        {
            // A disabled source, or one on an inactive object, plays nothing.
            playing = clip != null && enabled && gameObject.activeInHierarchy;
            endTime = Time.time + delay + (clip != null ? clip.length : 0f);
        }
        public void Stop() { playing = false; }
        public void Pause()
        {
            remaining = endTime - Time.time;
            playing = false;
        }
        public void UnPause()
        {
            playing = clip != null;
            endTime = Time.time + remaining;
        }
        public void PlayOneShot(AudioClip oneShot) { Debug.Log("PlayOneShot " + (oneShot != null ? oneShot.name : null)); }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        // For the host: the state last played.
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public class ParticleSystem : Component
    {
        // Settable by the host, as the effect's author would set them.
        public float duration = 1f, startLifetime = 1f;
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;

        public bool isPlaying { get { return playing && Time.time < startTime + duration; } }

        /// <summary>
        /// Every system starts playing when enabled, unlike Unity, where that happens only with
        /// playOnAwake set.
        /// </summary>
        void OnEnable() { Play(true); }

        public void Play(bool withChildren) { Each(withChildren, p => { p.playing = true; p.startTime = Time.time; }); }
        public void Stop(bool withChildren) { Each(withChildren, p => p.playing = false); }
        /// <summary>
        /// Does nothing, unlike Unity, which removes the live particles.
        /// </summary>
        public void Clear(bool withChildren) { }
        public bool IsAlive(bool withChildren)
        {
            bool alive = false;
            Each(withChildren, p => alive |= p.playing && Time.time < p.startTime + p.duration + p.startLifetime);
            return alive;
        }

        void Each(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren) action(this);
            else foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) action(p);
        }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        Color[] pixels;

        public Texture2D(int width, int height) { Resize(width, height); }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            return true;
        }

        /// <summary>
        /// Coordinates are not clamped or wrapped by the wrap mode as in Unity. An x past the width
        /// reads from the next row, and a point outside the array throws.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[x + y * width]; }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || x + blockWidth > width || y + blockHeight > height)
                throw new UnityException("Texture rectangle is out of bounds");
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(pixels, x + (y + j) * width, block, j * blockWidth, blockWidth);
            return block;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[x + y * width] = color;
        }
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[i + j * blockWidth]);
        }
        public void Apply(bool updateMipmaps) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        // For the host.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }
}
