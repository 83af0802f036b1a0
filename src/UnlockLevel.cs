using UnityEngine;

/// <summary>
/// This class does nothing at runtime.
/// </summary>
public class UnlockLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
