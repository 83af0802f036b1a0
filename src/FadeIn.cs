using UnityEngine;
using System.Collections;

/// <summary>
/// Covers the screen and fades the cover out, hiding a scene change or a jump of the pet.
/// </summary>
public class FadeIn : MonoBehaviour {
    /// <summary>
    /// The full-screen cover, such as a black UISprite; hidden when no fade runs.
    /// </summary>
    public UIWidget Cover;

    /// <summary>
    /// Shows the cover at full alpha and fades it out over the given seconds, then hides it.
    /// </summary>
    public void StartFadeIn(float seconds) {
        StopAllCoroutines();
        StartCoroutine(Fade(seconds));
    }

    IEnumerator Fade(float seconds) {
        Cover.gameObject.SetActive(true);
        Cover.alpha = 1f;
        float passed = 0f;
        while (passed < seconds) {
            yield return null;
            passed += Time.deltaTime;
            Cover.alpha = 1f - Mathf.Clamp01(passed / seconds);
        }
        Cover.gameObject.SetActive(false);
    }
}
