using UnityEngine;

/// <summary>
/// The room's tap input: a tap on a collider of the "HotSpot" layer sends "Click" to that object
/// (AudioHotSpot, LightHotSpot, TouchSpot).
/// </summary>
public class GLIptController : MonoBehaviour {
    private Vector3 _begin_point = Vector3.zero;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount > 0)
        {
            // Only the first finger is tracked.
            Touch touch = Input.GetTouch(0);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    TouchBegin(touch.position);
                    break;
                case TouchPhase.Ended:
                    TouchEnd(touch.position);
                    break;
            }
        }
	}

    void TouchBegin(Vector3 pos)
    {
        _begin_point = pos;
    }

    void TouchEnd(Vector3 point)
    {
        if (IsMouseOverUI)
        {
            return;
        }
        // A touch that moved 25 pixels or less counts as a tap; longer moves are drags.
        if (Vector3.Distance(_begin_point, point) <= 25)
        {
            Ray ray = Camera.main.ScreenPointToRay(point);
            RaycastHit hitInfo;
            // Only colliders on the "HotSpot" layer within 50 units are checked.
            LayerMask mask = 1 << LayerMask.NameToLayer("HotSpot");
            if (Physics.Raycast(ray, out hitInfo, 50f, mask.value))
            {
                hitInfo.collider.gameObject.SendMessage("Click");
            }
        }
    }

    bool IsMouseOverUI
    {
        get
        {
            Vector3 pos = Input.mousePosition;
            GameObject go = UICamera.Raycast(pos) ? UICamera.lastHit.collider.gameObject : null;
            return go != null;
        }
    }

    /// <summary>
    /// Puts the pet back to its idle animation, as when the game comes back from a pause.
    /// </summary>
    public void ResetCharaterAction()
    {
        FindObjectOfType<GLAniController>().MStartIdleAnimation();
    }
}
