// Stand-in for the Unity engine: UI components, event dispatch and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; }
    }

    public class Text : Component
    {
        public string text { get; set; }
    }

    public class Button : Component
    {
        public bool interactable { get; set; } = true;
    }

    public class ScrollRect : Component
    {
        public float verticalNormalizedPosition { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public class BaseEventData
    {
    }

    public class EventSystem : MonoBehaviour
    {
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        /// <summary>
        /// Calls functor on each component of target that implements T.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor)
            where T : IEventSystemHandler
        {
            T[] handlers = target == null ? new T[0] : target.components.OfType<T>().ToArray();
            foreach (T handler in handlers) functor(handler, eventData);
            return handlers.Length > 0;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The engine's side: what builds each scene, by name, where the engine reads scene files.
        /// </summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>
        /// Ends every object of the current scene, then builds the named one.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject root in Engine.objects.Where(g => g.transform.parent == null).ToArray())
                Object.DestroyImmediate(root);
            scenes[sceneName]();
        }
    }
}
