// Stand-in for UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.SceneManagement.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    /// <summary>Takes the pointer's click and drags; the scene wires what each one does. Each
    /// listener gets this trigger's own object, so the wiring of a prefab holds for its copies.</summary>
    public class EventTrigger : MonoBehaviour
    {
        public Action<GameObject> click, beginDrag, drag, endDrag;
        public virtual void OnPointerClick(PointerEventData eventData) { click?.Invoke(gameObject); }
        public virtual void OnBeginDrag(PointerEventData eventData) { beginDrag?.Invoke(gameObject); }
        public virtual void OnDrag(PointerEventData eventData) { drag?.Invoke(gameObject); }
        public virtual void OnEndDrag(PointerEventData eventData) { endDrag?.Invoke(gameObject); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
        public static Scene GetSceneByName(string name) { return new Scene { name = name }; }
    }
}
