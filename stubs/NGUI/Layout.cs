// Stand-in for NGUI's layout and scrolling (UIGrid, UIWrapContent, UIPanel, UIScrollView, SpringPanel,
// SpringPosition, UICenterOnChild, UICenterOnClick, UIDragDropRoot): positions only, nothing is
// clipped or drawn. A panel's clipOffset moves opposite to its transform, as NGUI's scrolling does.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its active children out in one row, cellWidth apart, placed by its pivot: from x = 0
/// for TopLeft, centred on 0 for Center.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    /// <summary>Repositions at the next Update.</summary>
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) children.Add(child);
        float shift;
        switch (pivot)
        {
            case UIWidget.Pivot.Center: shift = 0.5f; break;
            default: shift = 0f; break;
        }
        float x = -(children.Count - 1) * cellWidth * shift;
        foreach (Transform child in children)
        {
            child.localPosition = new Vector3(x, 0f, child.localPosition.z);
            x += cellWidth;
        }
    }
}

public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;
    public bool cullContent = true;

    /// <summary>Places the children in name order, itemSize apart along x from 0.</summary>
    public void SortAlphabetically()
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform) children.Add(child);
        children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < children.Count; i++) children[i].localPosition = new Vector3(i * itemSize, 0f, 0f);
    }
}

public class UIPanel : MonoBehaviour
{
    /// <summary>The size of the clipped area, set by the scene.</summary>
    public float width { get; set; }
    public float height { get; set; }
    public Vector2 clipOffset { get; set; }
    public Transform cachedTransform { get { return transform; } }
    public GameObject cachedGameObject { get { return gameObject; } }

    internal void Move(Vector3 relative)
    {
        transform.localPosition += relative;
        clipOffset = new Vector2(clipOffset.x - relative.x, clipOffset.y - relative.y);
    }
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    /// <summary>Moves the panel's transform by relative and its clip offset the other way.</summary>
    public void MoveRelative(Vector3 relative) { GetComponent<UIPanel>().Move(relative); }
}

/// <summary>Springs its panel's localPosition toward target each frame (a lerp by strength times the
/// frame's time), moving the clip offset with it; it snaps and disables itself when close.</summary>
[RequireComponent(typeof(UIPanel))]
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, strength * Time.deltaTime);
        if ((after - target).magnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        GetComponent<UIPanel>().Move(after - before);
    }

    /// <summary>Starts (or retargets) the spring on go, adding one when it has none.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}

public class SpringPosition : MonoBehaviour { }

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;

    /// <summary>Springs the panel above (this object's or a parent's) so that target sits at its
    /// centre: the panel's x and y become minus target's position in the panel's space.</summary>
    public void CenterOn(Transform target)
    {
        Transform t = transform;
        while (t.GetComponent<UIPanel>() == null) t = t.parent;
        Vector3 dest = -t.InverseTransformPoint(target.position);
        dest.z = t.localPosition.z;
        SpringPanel.Begin(t.gameObject, dest, springStrength);
    }
}

/// <summary>Carried by the pick-food pages; the game centres on them itself.</summary>
public class UICenterOnClick : MonoBehaviour { }

public class UIDragDropRoot : MonoBehaviour
{
    /// <summary>Null unless set; cleared by EngineHost.Reset.</summary>
    public static Transform root;

    static UIDragDropRoot() { EngineHost.Resetting += () => root = null; }
}
