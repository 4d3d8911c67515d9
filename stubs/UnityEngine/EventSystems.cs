// plain stand-in for UnityEngine.EventSystems (EventSystem, pointer data, raycast results, handler interfaces)
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem _current;
        public static EventSystem current
        {
            get
            {
                // When none exists, one is created here; Unity leaves current null until an
                // EventSystem is enabled.
                if (_current == null) _current = FindObjectOfType<EventSystem>();
                if (_current == null) _current = new GameObject("EventSystem").AddComponent<EventSystem>();
                return _current;
            }
        }

        // There is no layout or screen geometry here, so the pointer position is not tested: every
        // Graphic that could receive a raycast is reported as hit.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (Graphic g in FindObjectsOfType<Graphic>())
            {
                if (g == null || !g.enabled || !g.raycastTarget || !g.gameObject.activeInHierarchy) continue;
                if (BlockedByCanvasGroup(g.transform)) continue;
                raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }

        static bool BlockedByCanvasGroup(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup cg = t.GetComponent<CanvasGroup>();
                if (cg != null && !cg.blocksRaycasts) return true;
            }
            return false;
        }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is dropped, unlike Unity, which keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public GameObject pointerDrag;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDropHandler { void OnDrop(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
