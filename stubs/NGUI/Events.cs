// Stand-in for NGUI's event side (UIEventListener, UICamera): NGUI's OnClick message, sent by the
// host with SendMessage, reaches the listener's onClick; UICamera.Raycast finds the UI collider under
// a screen point.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onPress;

    void OnClick() { onClick?.Invoke(gameObject); }

    /// <summary>The object's listener, added when it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

public class UICamera : MonoBehaviour
{
    /// <summary>The hit of the last Raycast; empty when it missed.</summary>
    public static RaycastHit lastHit;

    /// <summary>Casts Camera.main's ray through the screen point against colliders on the UI layer.</summary>
    public static bool Raycast(Vector3 inPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(inPos);
        return Physics.Raycast(ray, out lastHit, float.MaxValue, 1 << LayerMask.NameToLayer("UI"));
    }
}
