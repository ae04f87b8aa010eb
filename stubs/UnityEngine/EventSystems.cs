// A plain stand-in for Unity's event system: the current selection, the pointer over UI, and pointer events sent to handlers.
using System;
using System.Linq;

namespace UnityEngine.EventSystems {
    public class UIBehaviour : MonoBehaviour {}

    public class PointerEventData {}

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    /// <summary>
    /// On the scene's "EventSystem" object. Enter, Exit, Click, Slide and Tap are the input side of
    /// the stand-in: they stand for a gaze or a touch.
    /// </summary>
    public class EventSystem : UIBehaviour {
        public static EventSystem current => GameObject.Find("EventSystem").GetComponent<EventSystem>();

        public GameObject currentSelectedGameObject;
        GameObject pointerOver;

        public bool IsPointerOverGameObject() {
            return pointerOver;
        }

        public void Enter(GameObject target) {
            pointerOver = target;
            Send<IPointerEnterHandler>(target, (h, e) => h.OnPointerEnter(e));
        }

        public void Exit(GameObject target) {
            pointerOver = null;
            Send<IPointerExitHandler>(target, (h, e) => h.OnPointerExit(e));
        }

        // A touch on the target: it becomes selected, and the touch is seen by Input too.
        public void Click(GameObject target) {
            currentSelectedGameObject = target;
            Input.Tap(target.transform.position);
            Send<IPointerDownHandler>(target, (h, e) => h.OnPointerDown(e));
            Send<IPointerUpHandler>(target, (h, e) => h.OnPointerUp(e));
            Send<IPointerClickHandler>(target, (h, e) => h.OnPointerClick(e));
        }

        public void Slide(GameObject target, float value) {
            Send<IPointerDownHandler>(target, (h, e) => h.OnPointerDown(e));
            Engine.Guard(() => target.GetComponent<UI.Slider>().value = value);
            Send<IPointerUpHandler>(target, (h, e) => h.OnPointerUp(e));
        }

        // A touch on no UI element.
        public void Tap(float x, float y) {
            currentSelectedGameObject = null;
            Input.Tap(new Vector3(x, y, 0));
        }

        static void Send<T>(GameObject target, Action<T, PointerEventData> handle) {
            PointerEventData data = new PointerEventData();
            foreach (T handler in target.components.OfType<T>().ToList()) {
                Engine.Guard(() => handle(handler, data));
            }
        }
    }
}
