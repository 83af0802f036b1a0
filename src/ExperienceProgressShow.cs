using UnityEngine;

public class ExperienceProgressShow : MonoBehaviour
{
    public UISlider ExpSlider;
    public UISprite ExpOverlay;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The overlay sprite copies the slider's value every frame, so it always matches the
        // slider.
        ExpOverlay.fillAmount = ExpSlider.value;
    }
}
