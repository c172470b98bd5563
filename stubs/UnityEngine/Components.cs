// Stand-in for Unity: the plain components and assets that src/ uses. Nothing is drawn or heard:
// each keeps the state that the scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object { }

    public class Texture2D : Object { }

    public class ScriptableObject : Object { }

    public class Renderer : Component
    {
        // One material slot, so material and sharedMaterial are the same.
        public Material material { get; set; }
        public Material sharedMaterial { get => material; set => material = value; }
    }

    public enum DepthTextureMode { None = 0, Depth = 1 }

    public class Camera : Behaviour
    {
        public DepthTextureMode depthTextureMode { get; set; }

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public float time { get; set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    // Plays from the start; its time runs while it plays.
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        public bool isPaused { get; private set; }
        public float time { get; private set; }

        void Update()
        {
            if (isPlaying) time += Time.deltaTime;
        }

        public void Play()
        {
            isPlaying = true;
            isPaused = false;
        }

        public void Pause()
        {
            isPlaying = false;
            isPaused = true;
        }

        public void Stop(bool withChildren = true)
        {
            foreach (var system in Family(withChildren)) system.isPlaying = system.isPaused = false;
        }

        // Runs t seconds at once, from the start if restart, and leaves the effect paused there.
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (var system in Family(withChildren))
            {
                system.time = (restart ? 0 : system.time) + t;
                system.Pause();
            }
        }

        public bool IsAlive(bool withChildren = true) => Family(withChildren).Any(system => system.isPlaying || system.isPaused);

        IEnumerable<ParticleSystem> Family(bool withChildren) =>
            withChildren ? gameObject.Family().SelectMany(g => g.components.OfType<ParticleSystem>()) : new[] { this };
    }
}
