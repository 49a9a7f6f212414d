// Stand-in for the UI toolkit: widgets (labels, sprites) with colour and size, buttons that can be
// switched off, text input, popup list values that call onChange, a grid that lays out its active
// children, panels, centring a scroll view on a child, anchors with a pixel offset, press triggers and
// event delegates (a target behaviour and a method name, called by name).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A target behaviour and the name of one of its methods (any access, no parameter or the one its caller hands on).</summary>
[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate() { }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    /// <summary>Calls the method on the target; false when there is no live target or no such method.</summary>
    public bool Execute(object parameter = null)
    {
        if (target == null || string.IsNullOrEmpty(methodName)) return false;
        if (Messages.Call(target, methodName, parameter, parameter != null)) return true;
        Debug.LogWarning("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray()) if (d != null) d.Execute();
    }
}

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
}

/// <summary>A button; switching it off also switches off its collider, so it takes no touches.</summary>
public class UIButton : MonoBehaviour
{
    [SerializeField] bool m_IsEnabled = true;

    public bool isEnabled
    {
        get { return m_IsEnabled; }
        set
        {
            m_IsEnabled = value;
            var c = collider;
            if (c != null) c.enabled = value;
        }
    }
}

public class UIInput : MonoBehaviour
{
    /// <summary>The typed text (a property, as in the toolkit: the host types one with send:INPUT/set_value/TEXT).</summary>
    public string value { get; set; } = string.Empty;
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    /// <summary>Called with this list as their parameter on each change of value.</summary>
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] string selected = string.Empty;

    /// <summary>The chosen item (a property, as in the toolkit: the host picks one with send:LIST/set_value/ITEM).</summary>
    public string value
    {
        get { return selected; }
        set
        {
            if (selected == value) return;
            selected = value;
            foreach (var d in onChange.ToArray()) d.Execute(this);
        }
    }

    /// <summary>Takes the first item when none is chosen.</summary>
    void Start() { if (string.IsNullOrEmpty(value) && items.Count > 0) value = items[0]; }
}

/// <summary>Lays out its active children in order (by name when sorted), in one row, by localPosition.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public bool sorted;

    void Start() { Reposition(); }

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        foreach (Transform t in transform) if (t.gameObject.activeSelf) list.Add(t);
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }

    public void Reposition()
    {
        var list = GetChildList();
        for (int i = 0; i < list.Count; i++)
            list[i].localPosition = new Vector3(i * cellWidth, 0f, list[i].localPosition.z);
    }
}

public class UIPanel : MonoBehaviour
{
    /// <summary>The height of the panel's clipped area, in pixels (set by the host).</summary>
    public float height;
}

/// <summary>
/// Centres a child of this object (the scroll content) on the parent's position (the view's centre):
/// CenterOn moves the content at once and calls onFinished when the spring time (0.3 s of real time)
/// has passed, as the toolkit's spring does when it settles.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnFinished();
    public OnFinished onFinished;

    const float SpringTime = 0.3f;
    float finishAt = -1f;

    public void CenterOn(Transform target)
    {
        if (target == null) return;
        var centre = transform.parent != null ? transform.parent.position : Vector3.zero;
        var offset = centre - target.position;
        transform.position += new Vector3(offset.x, offset.y, 0f);
        Engine.Log("ui: centre on " + target.name);
        finishAt = Time.realtimeSinceStartup + SpringTime;
    }

    void Update()
    {
        if (finishAt < 0f || Time.realtimeSinceStartup < finishAt) return;
        finishAt = -1f;
        if (onFinished != null) onFinished();
    }
}

/// <summary>Moves its object by every change of pixelOffset (1 unit is 1 pixel).</summary>
public class UIAnchor : MonoBehaviour
{
    public Vector2 pixelOffset;
    [SerializeField] Vector2 appliedOffset;

    void Update()
    {
        if (pixelOffset == appliedOffset) return;
        transform.localPosition += (Vector3)(pixelOffset - appliedOffset);
        appliedOffset = pixelOffset;
    }
}

/// <summary>Executes onPress when its object is pressed (the OnPress(true) message).</summary>
public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onPress = new List<EventDelegate>();

    void OnPress(bool isPressed)
    {
        if (isPressed) EventDelegate.Execute(onPress);
    }
}
