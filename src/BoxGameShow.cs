/*
 * Opens the game show UI on click.
 */
using UnityEngine;

public class BoxGameShow : MonoBehaviour {

    void Start()
    {
        
    }

    public void Click()
    {
        UIGameShow.instance.Show();
    }

}
