// Stand-in for the Unity engine (UnityEngine.EventSystems): the event system and UI raycasts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system passed in is ignored in this stub; Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : UIBehaviour
    {
        // The enabled event system of the scene.
        public static EventSystem current =>
            Object.SceneComponents(typeof(EventSystem), false).Cast<EventSystem>().FirstOrDefault(e => e.enabled);

        // Active graphics that take raycasts and whose rect (position ± sizeDelta * scale / 2, UI positions
        // being screen pixels) holds the point; topmost (last drawn) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var hits = new List<(Graphic g, int depth)>();
            int order = 0;
            foreach (var go in Engine.gameObjects.Where(g => g.transform.parent == null && g.Live).ToList())
                foreach (var t in go.transform.SelfAndDescendants())
                {
                    order++;
                    if (!t.gameObject.activeInHierarchy || !(t is RectTransform rt)) continue;
                    var g = t.gameObject.GetComponent<Graphic>();
                    if (g == null || !g.enabled || !g.raycastTarget) continue;
                    Vector2 p = rt.position, s = rt.lossyScale;
                    var half = new Vector2(rt.sizeDelta.x * System.Math.Abs(s.x), rt.sizeDelta.y * System.Math.Abs(s.y)) / 2;
                    var d = eventData.position - p;
                    // No Canvas or GraphicRaycaster is needed in this stub, unlike Unity, where
                    // only graphics under a canvas with a raycaster are hit.
                    if (System.Math.Abs(d.x) <= half.x && System.Math.Abs(d.y) <= half.y) hits.Add((g, order));
                }
            foreach (var h in hits.OrderByDescending(h => h.depth))
                raycastResults.Add(new RaycastResult { gameObject = h.g.gameObject });
        }
    }
}
