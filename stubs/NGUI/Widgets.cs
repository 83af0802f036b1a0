// Stand-in for NGUI's widgets and controls (UIWidget, UILabel, UISprite, UI2DSprite, UIAtlas,
// UIProgressBar, UISlider, UIButton, UIInput): their state is kept; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Center }

    public int depth;
    public Color color = Color.white;

    /// <summary>The alpha of the widget's color.</summary>
    public float alpha { get { return color.a; } set { color.a = value; } }

    /// <summary>Nothing is drawn, so the size is not kept.</summary>
    public void SetDimensions(int w, int h) { }

    /// <summary>Nothing is anchored here, so there is nothing to reset.</summary>
    public void ResetAnchors() { }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
    public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
    float m_fillAmount = 1f;

    public string spriteName;
    public UIAtlas atlas;

    /// <summary>Kept within 0..1.</summary>
    public float fillAmount { get { return m_fillAmount; } set { m_fillAmount = Mathf.Clamp01(value); } }
}

public class UI2DSprite : UIWidget { }

public class UIAtlas : MonoBehaviour { }

public class UIProgressBar : MonoBehaviour
{
    float m_value = 1f;

    /// <summary>Kept within 0..1.</summary>
    public float value { get { return m_value; } set { m_value = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

public class UIButton : MonoBehaviour
{
    string m_normalSprite;

    public string hoverSprite;
    public string pressedSprite;

    /// <summary>The sprite shown while the button is idle, as it always is here: setting it also sets
    /// the spriteName of the UISprite on the button's object, when it has one.</summary>
    public string normalSprite
    {
        get { return m_normalSprite; }
        set
        {
            m_normalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }
}

public class UIInput : MonoBehaviour
{
    public string value = string.Empty;
}
