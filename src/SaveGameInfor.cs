/*
 * When the object starts, saves the active scene's name as the pet's current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DAL;

public class SaveGameInfor : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        DAL.DALPetInfo.SetCurrentSence(SceneManager.GetActiveScene().name);
    }
}
