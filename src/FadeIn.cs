using UnityEngine;
using System.Collections;

/// <summary>
/// Covers the screen and fades the cover out, hiding a scene change or a jump of the pet.
/// </summary>
public class FadeIn : MonoBehaviour {
    /// <summary>
    /// The full-screen cover, such as a black UISprite, kept hidden: each fade shows a copy of it.
    /// </summary>
    public UIWidget Cover;

    /// <summary>
    /// Shows a copy of the cover at full alpha, kept through a scene load, and fades it out over the
    /// given seconds, then destroys it.
    /// </summary>
    public void StartFadeIn(float seconds) {
        GameObject cover = Instantiate(Cover.gameObject);
        DontDestroyOnLoad(cover);
        cover.SetActive(true);
        cover.AddComponent<FadeIn>().StartCoroutine(Fade(cover.GetComponent<UIWidget>(), seconds));
    }

    static IEnumerator Fade(UIWidget cover, float seconds) {
        cover.alpha = 1f;
        float passed = 0f;
        while (passed < seconds) {
            yield return null;
            passed += Time.deltaTime;
            cover.alpha = 1f - Mathf.Clamp01(passed / seconds);
        }
        Destroy(cover.gameObject);
    }
}
