/*
 * Starts a door animation when the player taps this object. It watches the first touch, remembers
 * where it began, and treats its end as a tap if the finger moved at most 25 pixels and the point
 * is not over the UI camera. It then raycasts from the main camera against the "OPenScene" layer.
 * Only a hit on this very GameObject enables the door's Animator.
 */
using UnityEngine;

public class OPenDressDoor : MonoBehaviour {

    public GameObject _door;
    Vector3 _begin_point = Vector3.zero;
    
	void Start () {
	    
	}
	
	
	// Update is called once per frame
	void Update ()
    {
            
            if (Input.touchCount > 0)
            {
                // Only the first touch is followed; other fingers are ignored.
                Touch t = Input.GetTouch(0);

                switch (t.phase)
                {
                    case TouchPhase.Began:
                        TouchBegin(t.position);
                        break;
                    case TouchPhase.Moved:
                        TouchMove(t.position);
                        break;
                    case TouchPhase.Ended:
                        TouchEnd(t.position);
                        break;
                }
            }
		
	}

    void TouchBegin(Vector3 pos)
    {
        _begin_point = pos;
    }
    void TouchMove(Vector3 point)
    {

    }

    void TouchEnd(Vector3 point)
    {

            if (IsMouseOverUI)
            {
                return;
            }
            float XJuLi = Vector3.Distance(_begin_point, point);
            // Screen-pixel distance between touch start and end; a longer movement counts as a
            // drag, not a tap.
            if (XJuLi <= 25)
            {
                Ray ray = Camera.main.ScreenPointToRay(point);
                RaycastHit hitInfo;
                // Builds a bitmask with only the named layer set, so colliders on other layers
                // cannot block the ray.
                LayerMask mask = 1 << LayerMask.NameToLayer("OPenScene");
                if (Physics.Raycast(ray, out hitInfo,100,mask.value))
                {
                    // Every instance runs this raycast on each tap, so the identity check makes
                    // sure only the object that was hit reacts.
                    if (hitInfo.collider.gameObject == this.gameObject)
                    {
                  
                        OpenDressDoor();

                    }
                }
            }

    }
    bool IsMouseOverUI
    {
        get
        {
            Vector3 pos = Input.mousePosition;
            // Tests the current mouse position with UICamera.Raycast. Any UI hit blocks the tap.
            GameObject go = UICamera.Raycast(pos) ? UICamera.lastHit.collider.gameObject : null;
            if (go != null)
            {
                return true;
            }
            return false;
        }

     }
    void OpenDressDoor()
    {
        // Enables the Animator rather than playing a named state, so the door runs whatever its
        // default animation is.
        _door.GetComponent<Animator>().enabled = true;
    }
}
