// Stand-in for the rest of NGUI that the game uses (a UI library): UIButton and EventDelegate,
// UIEventListener, UIDragDropItem (with the project's static drag events), UIGrid, UIScrollView,
// UIDragScrollView and NGUITools.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// A method of a MonoBehaviour, named as in a prefab's button setup and called through reflection.
/// </summary>
[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;

    public string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    /// <summary>
    /// Calls the parameterless method (public or private, own or inherited) on target. Does nothing
    /// once target is destroyed.
    /// </summary>
    public void Execute()
    {
        if (target == null)
        {
            return;
        }
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (method != null)
            {
                try
                {
                    method.Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
        Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }
}

/// <summary>
/// On the OnClick message an enabled button runs its onClick delegates.
/// </summary>
public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    private void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

/// <summary>
/// Turns the OnClick message on its object into a call of onClick(gameObject).
/// </summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    private void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }
}

/// <summary>
/// A draggable item. While enabled, OnDragStart raises OnDragDropStartEvent and the following
/// OnDragEnd raises OnDragDropReleaseEvent then OnDragDropEndEvent, each with this object (static
/// events are a project change to NGUI). The item itself is dragged; no clone is made and it does
/// not move.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
    public enum Restriction
    {
        None,
        Horizontal,
        Vertical,
        PressAndHold
    }

    public delegate void DragDropDelegate(GameObject item);

    public static event DragDropDelegate OnDragDropStartEvent;

    public static event DragDropDelegate OnDragDropEndEvent;

    public static event DragDropDelegate OnDragDropReleaseEvent;

    public Restriction restriction = Restriction.None;

    public bool cloneOnDrag;

    private bool mDragging;

    private void OnDragStart()
    {
        if (!enabled)
        {
            return;
        }
        mDragging = true;
        if (OnDragDropStartEvent != null)
        {
            OnDragDropStartEvent(gameObject);
        }
    }

    private void OnDragEnd()
    {
        if (!mDragging)
        {
            return;
        }
        mDragging = false;
        if (OnDragDropReleaseEvent != null)
        {
            OnDragDropReleaseEvent(gameObject);
        }
        if (OnDragDropEndEvent != null)
        {
            OnDragDropEndEvent(gameObject);
        }
    }
}

/// <summary>
/// Lays out its active children in cells, row by row (Horizontal) or column by column (Vertical),
/// maxPerLine to a line (0: one line). With animateSmoothly they spring there (SpringPosition).
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement = Arrangement.Horizontal;

    public int maxPerLine;

    public float cellWidth = 200f;

    public float cellHeight = 200f;

    public bool animateSmoothly;

    public void Reposition()
    {
        int x = 0;
        int y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            float z = child.localPosition.z;
            Vector3 pos = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (animateSmoothly)
            {
                SpringPosition.Begin(child.gameObject, pos, 15f);
            }
            else
            {
                child.localPosition = pos;
            }
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

/// <summary>
/// A vertical list: Scroll moves its transform by delta while enabled and active.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    public void Scroll(float delta)
    {
        if (enabled && gameObject.activeInHierarchy)
        {
            transform.localPosition += new Vector3(0f, delta, 0f);
        }
    }
}

/// <summary>
/// Ties an item to its scroll view; when not set, the scroll view is the nearest one on it or above it.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
    [SerializeField]
    private UIScrollView mScrollView;

    public UIScrollView scrollView
    {
        get
        {
            for (Transform t = transform; mScrollView == null && t != null; t = t.parent)
            {
                mScrollView = t.GetComponent<UIScrollView>();
            }
            return mScrollView;
        }
        set { mScrollView = value; }
    }
}

public static class NGUITools
{
    /// <summary>
    /// Deactivates go, or activates go and everything below it.
    /// </summary>
    public static void SetActive(GameObject go, bool state)
    {
        if (go == null)
        {
            return;
        }
        go.SetActive(state);
        if (state)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                SetActive(go.transform.GetChild(i).gameObject, true);
            }
        }
    }

    /// <summary>
    /// Puts go and everything below it on the layer.
    /// </summary>
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            SetLayer(go.transform.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// NGUI re-finds a reparented widget's panel here; nothing is drawn, so there is nothing to do.
    /// </summary>
    public static void MarkParentAsChanged(GameObject go)
    {
    }
}
