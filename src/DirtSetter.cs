using UnityEngine;

/// <summary>
/// A dirt mark on the pet, shown while the clean status is at its alert value.
/// </summary>
public class DirtSetter : MonoBehaviour {
    public GameObject Dirt;

	void Update () {
        Dirt.SetActive(DAL.DALPetStatus.GetStatusObj_Clean().IsAlertValue());
	}

    public void SetDirtHide() {
        Dirt.SetActive(false);
    }
}
