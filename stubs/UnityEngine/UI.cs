// Stand-in for Unity and TextMeshPro: UI buttons and their events, scene loading, and TextMeshPro's text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var listener in listeners.ToList()) listener();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();

        // The host's part: what builds the scene of this index, as Unity's scene file would.
        public static void AddScene(int sceneBuildIndex, Action build) => builders[sceneBuildIndex] = build;

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            builders[sceneBuildIndex]();
        }
    }
}

namespace UnityEngine.Rendering
{
    // Holds nothing: PlayerMovement imports this namespace and uses none of it.
    internal static class Placeholder { }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
