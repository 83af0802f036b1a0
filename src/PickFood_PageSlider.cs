/*
 * When Click is called, centers the pager on the assigned target transform; scrollDelta and
 * relative are not read here.
 */
using UnityEngine;

public class PickFood_PageSlider : MonoBehaviour {

    public UnityEngine.Transform _target;
    public float scrollDelta = 1;

    public Vector3 relative = new Vector3(720, 0, 0);

    public void Click()
    {
        FindObjectOfType<UICenterOnChild>().CenterOn(_target);
    }
}
