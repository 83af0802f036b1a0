using UnityEngine;

/// <summary>
/// Destroys its object LifeTime seconds after it starts, such as the flying food of the dining room.
/// </summary>
public class DestroyWithTime : MonoBehaviour {
    public float LifeTime = 1f;

	void Start () {
        Destroy(gameObject, LifeTime);
	}
}
