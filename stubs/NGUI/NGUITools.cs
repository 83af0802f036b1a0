// Stand-in for NGUI's NGUITools: the destroy helpers the game calls.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Destroys at the end of the frame; a GameObject leaves its parent at once, so the
    /// parent's childCount drops now.</summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject go) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj) { Object.DestroyImmediate(obj); }

    /// <summary>Nothing to recompute: there is no renderer.</summary>
    public static void MarkParentAsChanged(GameObject go) { }
}
