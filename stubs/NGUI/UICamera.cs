// Stand-in for NGUI's UICamera (a UI library): the component that turns the mouse into NGUI's
// messages. There is no real mouse here, so the host (the start program or a test) calls the
// static Click/Hover/Press/Drag methods, which send the messages a real click, hover, press or
// drag on the object would send, through GameObject.SendMessage.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
        Touch,
        Controller
    }

    public static ControlScheme currentScheme = ControlScheme.Mouse;

    /// <summary>
    /// The object under the mouse, set by Hover.
    /// </summary>
    public static GameObject hoveredObject { get; private set; }

    /// <summary>
    /// The Camera of the enabled UICamera with the highest camera depth, or null.
    /// </summary>
    public static Camera mainCamera
    {
        get
        {
            Camera best = null;
            foreach (UICamera uiCam in FindObjectsOfType<UICamera>())
            {
                Camera cam = uiCam.GetComponent<Camera>();
                if (uiCam.enabled && cam != null && (best == null || cam.depth > best.depth))
                {
                    best = cam;
                }
            }
            return best;
        }
    }

    public static bool IsHighlighted(GameObject go)
    {
        return go != null && hoveredObject == go;
    }

    /// <summary>
    /// A click on go: OnPress(true), OnPress(false), OnClick. Returns false, sending nothing, when
    /// go cannot receive input (see Reaches).
    /// </summary>
    public static bool Click(GameObject go)
    {
        if (!Reaches(go))
        {
            return false;
        }
        Notify(go, "OnPress", true);
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
        return true;
    }

    /// <summary>
    /// The mouse enters (on) or leaves go: OnHover(on). Entering an object first sends
    /// OnHover(false) to the object hovered before. IsHighlighted then reports it.
    /// </summary>
    public static bool Hover(GameObject go, bool on)
    {
        if (!on && hoveredObject == go)
        {
            hoveredObject = null;
        }
        if (!Reaches(go))
        {
            return false;
        }
        if (on)
        {
            GameObject previous = hoveredObject;
            hoveredObject = go;
            if (previous != null && previous != go)
            {
                Notify(previous, "OnHover", false);
            }
        }
        Notify(go, "OnHover", on);
        return true;
    }

    /// <summary>
    /// The button goes down (pressed) or up on go: OnPress(pressed).
    /// </summary>
    public static bool Press(GameObject go, bool pressed)
    {
        if (!Reaches(go))
        {
            return false;
        }
        Notify(go, "OnPress", pressed);
        return true;
    }

    /// <summary>
    /// Drags item onto target (which may be null) and lets go: OnDragStart and OnDrag(Vector2.zero)
    /// on item; OnDragOver(item), OnDrop(item) and OnDragOut(item) on target; OnDragEnd on item.
    /// A UIDragDropItem on item raises its static start, release and end events from these.
    /// </summary>
    public static bool Drag(GameObject item, GameObject target)
    {
        return Drag(item, target, Vector2.zero);
    }

    /// <summary>
    /// As Drag(item, target), with OnDrag carrying the given movement in pixels.
    /// </summary>
    public static bool Drag(GameObject item, GameObject target, Vector2 delta)
    {
        if (!Reaches(item))
        {
            return false;
        }
        Notify(item, "OnDragStart", null);
        Notify(item, "OnDrag", delta);
        if (Reaches(target))
        {
            Notify(target, "OnDragOver", item);
            Notify(target, "OnDrop", item);
            Notify(target, "OnDragOut", item);
        }
        Notify(item, "OnDragEnd", null);
        return true;
    }

    /// <summary>
    /// Whether a pointer event can reach go: it must be active, its collider, if it has one, enabled
    /// (NGUI's raycast misses a disabled one), and if any UICamera in the scene sees its layer
    /// (camera cullingMask), one of those must be enabled. This is how InteractionBlock and
    /// WarehouseHovercraft.DisableUI block input by disabling UICameras. An object on a layer that
    /// no UICamera sees is reachable.
    /// </summary>
    private static bool Reaches(GameObject go)
    {
        if (go == null || !go.activeInHierarchy || go.GetComponent<Collider>() is Collider collider && !collider.enabled)
        {
            return false;
        }
        bool seen = false;
        foreach (UICamera uiCam in FindObjectsOfType<UICamera>())
        {
            Camera cam = uiCam.GetComponent<Camera>();
            if (cam != null && (cam.cullingMask & (1 << go.layer)) == 0)
            {
                continue;
            }
            if (uiCam.enabled)
            {
                return true;
            }
            seen = true;
        }
        return !seen;
    }

    private static void Notify(GameObject go, string message, object arg)
    {
        go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }
}
