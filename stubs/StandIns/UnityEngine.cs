// Stand-in for Unity's engine and UI, not the engine itself: only the members the plugin and the
// host use. Nothing is drawn; a ScrollRect's content position is a number the host can print.
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        internal readonly List<Component> components = new();
        public readonly RectTransform transform;

        public GameObject(Transform parent = null)
        {
            transform = AddComponent<RectTransform>();
            transform.parent = parent;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        // Calls the named method, private ones too, on every component that has it.
        public void SendMessage(string methodName)
        {
            foreach (var component in components)
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(component, null);
        }
    }

    public class Component
    {
        public GameObject gameObject;

        public T GetComponentInParent<T>()
        {
            for (Transform t = gameObject.transform; t != null; t = t.parent)
                if (t.gameObject.components.OfType<T>().FirstOrDefault() is T found)
                    return found;
            return default;
        }
    }

    public class Transform : Component
    {
        public Transform parent;
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component { }

    public struct Vector2(float x, float y)
    {
        public float x = x, y = y;

        public override string ToString() => System.FormattableString.Invariant($"({x}, {y})");
    }

    public static class Mathf
    {
        public static float Abs(float f) => System.Math.Abs(f);
        public static float Max(float a, float b) => System.Math.Max(a, b);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 scrollDelta { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public float scrollSensitivity = 1f;
        public Vector2 position;

        /// <summary>
        /// Adds the delta as it is, unlike Unity, which flips y before moving the content.
        /// </summary>
        public virtual void OnScroll(EventSystems.PointerEventData data) =>
            position = new Vector2(position.x + data.scrollDelta.x * scrollSensitivity, position.y + data.scrollDelta.y * scrollSensitivity);
    }
}
