using UnityEngine;

/// <summary>
/// The scene's ad holder; InitController lets it go before the game quits.
/// </summary>
public class AdsControl : MonoBehaviour {
    public static AdsControl instace;

    void Awake () {
        instace = this;
    }

    public void OnDestroy () {
        instace = null;
    }
}
