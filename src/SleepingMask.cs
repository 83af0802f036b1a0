/*
 * Shows the mask object only while the pet is asleep. Start sets the mask's state, and Update
 * changes it whenever the sleep state differs from the one last seen.
 */
using UnityEngine;

public class SleepingMask : MonoBehaviour {
    public GameObject Mask;
    public bool isSleeping;
	// Use this for initialization
	void Start () {
		if(Mask == null)
        {
            // If no mask is assigned, a child found by this exact name is used instead.
            Mask = transform.Find("SleepingMask - Control - Simple Button").gameObject;
        }
        Mask.SetActive(DAL.DALPetInfo.IsSleeping());
        isSleeping = DAL.DALPetInfo.IsSleeping();
    }
	
	// Update is called once per frame
	void Update () {
        if(isSleeping != DAL.DALPetInfo.IsSleeping())
        {
            Mask.SetActive(DAL.DALPetInfo.IsSleeping());
        }
        isSleeping = DAL.DALPetInfo.IsSleeping();

    }
}
