// Stand-in for the engine's UI (UnityEngine.UI Text, Image, Button) and event system
// (UnityEngine.EventSystems): plain components; the host clicks, drags and selects.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>The screen point minus the rect's position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Ignores cam, pivot, rotation and scale, and always returns true; Unity projects the
            // point through the camera and can return false.
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    /// <summary>
    /// There is no onClick event here, unlike Unity's Button.
    /// </summary>
    public class Button : MonoBehaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem currentSystem;
        public static EventSystem current => currentSystem;
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        void Awake() => currentSystem = this;
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}
