/*
 * Toggles the _tv object's active state when a touch ends as a tap on this object. The touch must
 * have moved at most 25 pixels, no UI collider may be under the mouse position, and a 50-unit
 * raycast on the GUI2D layer must hit this object.
 */
using UnityEngine;

public class TVCloseOrOpen : MonoBehaviour {
public GameObject _tv;
private Vector3 _begin_point = Vector3.zero;
// Use this for initialization
void Start () {
	
}

// Update is called once per frame
void Update () {
	if(Input.touchCount > 0) {
		Touch touch = Input.GetTouch(0);
		switch(touch.phase) {
		case TouchPhase.Began:
			TouchBegin (touch.position);
			break;
		case TouchPhase.Moved:
			TouchMove (touch.position);
			break;
		case TouchPhase.Ended:
			TouchEnd (touch.position);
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
		if (IsMouseOverUI) {
				return;
		}
		float dis = Vector3.Distance (_begin_point, point);
		if (dis <= 25) {
				Ray ray = Camera.main.ScreenPointToRay (point);
				RaycastHit hitInfo;
				
				LayerMask test = 1 << LayerMask.NameToLayer ("GUI2D");
				if (Physics.Raycast (ray, out hitInfo, 
						                    50f, test.value) && 
						    hitInfo.collider.gameObject == gameObject) {
						OpenTvOrCloseTv ();
				}
				
				
		}
}

bool IsMouseOverUI {
	get {
		Vector3 pos = Input.mousePosition;
		GameObject går = UICamera.Raycast (pos) ? UICamera.lastHit.collider.gameObject : null;
		if (går != null) {
				return true;
		}
		return false;
		}
}

void OpenTvOrCloseTv()
{
		// Each tap flips the current state, so the TV opens and closes on alternate taps.
		_tv.SetActive (!_tv.activeSelf);
}
}
