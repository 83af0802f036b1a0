/*
 * Shows the pet's current level on this object's UILabel, read once from DALPetExp at start.
 */
using UnityEngine;

public class CurrentLevel : MonoBehaviour
{
    public int current_level;

    void Start()
    {
        GetCurrentLevel();

        this.GetComponent<UILabel>().text = current_level.ToString();
    }

    public void GetCurrentLevel()
    {
       current_level = DAL.DALPetExp.GetCurrentLevel();
    }

}
