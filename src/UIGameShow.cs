using UnityEngine;

/// <summary>
/// Opens the game show page, for BoxGameShow.
/// </summary>
public class UIGameShow : MonoBehaviour {
    public static UIGameShow instance;

    public GameObject GameShowPage;

    void Awake () {
        instance = this;
    }

    public void Show () {
        GameShowPage.SetActive(true);
    }
}
