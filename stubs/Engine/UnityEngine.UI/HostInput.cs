// Stand-in for the Unity engine (EventSystem input): the host clicks and drags on objects as a player would.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        // The first object from go up its parents with an enabled IPointerClickHandler gets the click,
        // as Unity's event system sends it; a Button there that is not interactable swallows it.
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            PointerEventData data = Pointer(go);
            data.pointerPress = go;
            bool handled = false;
            Send<IPointerClickHandler>(Owner<IPointerClickHandler>(go), h =>
            {
                Button button = h as Button;
                if (button == null || button.interactable)
                {
                    handled = true;
                    h.OnPointerClick(data);
                }
            });
            EndOfInputFrame();
            return handled;
        }

        // The receivers are fixed when the pointer goes down, as in Unity: drag events go to the
        // first object from `from` up with an IDragHandler, down/up to the one with an IPointerDownHandler.
        public static void Drag(GameObject from, GameObject to)
        {
            PointerEventData data = Pointer(from);
            data.pointerPress = Owner<IPointerDownHandler>(from);
            data.pointerDrag = Owner<IDragHandler>(from);
            Send<IPointerDownHandler>(data.pointerPress, h => h.OnPointerDown(data));
            Send<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
            Vector2 target = ScreenPoint(to);
            data.delta = target - data.position;
            data.position = target;
            Send<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
            data.pointerEnter = to;
            Send<IPointerEnterHandler>(Owner<IPointerEnterHandler>(to), h => h.OnPointerEnter(data));
            EndOfInputFrame();
            Step();
            Send<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            Send<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            EndOfInputFrame();
            Step();
            Send<IPointerExitHandler>(Owner<IPointerExitHandler>(to), h => h.OnPointerExit(data));
        }

        // Unity's event system sends these in a frame's Update, so what a handler destroys is gone at
        // that frame's end, before the next physics step.
        private static void EndOfInputFrame()
        {
            RunDestroyQueue();
        }

        private static PointerEventData Pointer(GameObject go)
        {
            return new PointerEventData(EventSystem.current) { position = ScreenPoint(go), pointerEnter = go };
        }

        // Screen and world coordinates are taken to be the same.
        private static Vector2 ScreenPoint(GameObject go)
        {
            return go.transform.position;
        }

        // The first object from go up its parents that has an enabled T handler.
        private static GameObject Owner<T>(GameObject go)
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        private static List<T> Handlers<T>(GameObject go)
        {
            var found = new List<T>();
            if (go != null && go.activeInHierarchy)
            {
                foreach (Component c in go.GetComponents<Component>())
                {
                    Behaviour b = c as Behaviour;
                    if (c is T handler && (b == null || b.enabled))
                    {
                        found.Add(handler);
                    }
                }
            }
            return found;
        }

        private static void Send<T>(GameObject go, Action<T> call)
        {
            foreach (T handler in Handlers<T>(go))
            {
                // A handler's exception is logged and the rest go on, as Unity's ExecuteEvents does.
                try
                {
                    call(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
