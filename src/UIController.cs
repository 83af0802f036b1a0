/*
 * Gives UI buttons two handlers: one flips an object's active state, and the other turns the
 * object on only if it is off.
 */
using UnityEngine;

public class UIController : MonoBehaviour {

    public void SetEnableOrDisable(GameObject UIObject)
    {
        UIObject.SetActive(!UIObject.activeSelf);
    }

    public void SetEnable(GameObject UIObject)
    {
        if (!UIObject.activeSelf)
        {
            UIObject.SetActive(true);
        }
    }
    void Start () {
		
	}
	
	
}
