// Stand-in for the Unity engine: cameras, meshes, materials, textures, particles, sound, the UI
// components and events, and the anti-aliasing image effect. Nothing is drawn or heard: each part
// keeps its state for the start to show.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main =>
            Engine.Objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
                .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : new Color(0, 0, 0, 0);
    }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
    }

    // Pixels run row by row from the bottom left.
    public class Texture2D : Object
    {
        readonly Color[] pixels;
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public Color[] GetPixels() => (Color[])pixels.Clone();
    }

    public class ParticleSystem : Component
    {
        public bool isPaused { get; private set; }

        public void Play() { isPaused = false; }
        public void Pause() { isPaused = true; }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        public bool loop;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        float startTime = float.NaN;

        // Plays its clip to the end, or for ever when it loops.
        public bool isPlaying => clip && !float.IsNaN(startTime) && (loop || Time.time - startTime < clip.length);

        public void Play() { startTime = Time.time; }
        public void Stop() { startTime = float.NaN; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixerSnapshot : Object { }

    public class AudioMixer : Object
    {
        public AudioMixerSnapshot[] snapshots = new AudioMixerSnapshot[0];
        public float[] weights = new float[0];

        // The weights last given, one for each snapshot; nothing is mixed.
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
            this.snapshots = snapshots;
            this.weights = (float[])weights.Clone();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityStandardAssets.ImageEffects
{
    // An image effect of the engine's standard assets: only its enabled flag is kept.
    public class Antialiasing : UnityEngine.MonoBehaviour { }
}
