/*
 * Drives the pet's status display: five need bars, the experience fill, the level label and the
 * audio controls. Start pairs buttons with labels by list position, hooks up their presses, turns
 * listening off, sets the audio icon and the pause state, and caches the five status objects.
 * Every frame, Update calls ShowStatusDegree. That method turns each status into a fraction of its
 * maximum and feeds the bars and their backgrounds. It also refreshes experience and level, and
 * changes a bar's sprite depth when the bar reaches its alert value. While the pet is awake, the
 * first need found in alert opens one tip panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIStatusController : MonoBehaviour
{
    public UISprite S_SelectedSceneButton;

    public UIProgressBar P_EntertainmentDegree;
    public UISprite P_EntertainmentDegreeBg;

    float HappyDegree;

    public UIProgressBar P_EatingDegree;
    public UISprite P_EatingDegreeBg;

    float EatingDegree;

    public UIProgressBar P_ShowerDegree;
    public UISprite P_ShowerDegreeBg;

    float ShowerDegree;

    public UIProgressBar P_SleepDegree;
    public UISprite P_SleepDegreeBg;

    float SleepDegree;

    public UIProgressBar p_BeaytyDegree;
    public UISprite p_BeaytyDegreeBg;

    float BeautyDegree;

    public UILabel L_CoinsCount;
    int CoinsCount;

    public UILabel L_InformationCount;
    int InformationCount;

    public UISprite S_ExperienceDegree;
    float ExperienceDegree;

    public UILabel L_Level;
    int NowLevel;

    public UILabel L_ExpAcc;
    int NowExpAcc = 1;

    public UISprite S_AudioControlSprite;

    public List<UILabel> S_Labels = new List<UILabel>();
    public List<UIButton> S_Buttons = new List<UIButton>();
    /// <summary>
    /// This map is filled only when the label and button lists have the same length; otherwise it
    /// stays empty.
    /// </summary>
    Dictionary<UIButton, UILabel> B2L = new Dictionary<UIButton, UILabel>();

    public UnityEngine.AudioSource _music;

    /// <summary>
    /// Alert threshold as a percentage. Each ChangeStatusProgressColor call that has an id
    /// overwrites it with that status's own AlertValue.
    /// </summary>
    float AlertRate = 20;

    string StatusHappyID = "S_happy";
    string StatusHungerID = "S_hunger";
    string StatusCleanID = "S_clean";
    string StatusSleepID = "S_sleep";
    string StatusBeautyID = "S_beauty";
    /// <summary>
    /// These are looked up once in Start and read on every frame, so all five status ids must
    /// resolve before the first Update.
    /// </summary>
    DAL.DALPetStatus m_h;
    DAL.DALPetStatus m_e;
    DAL.DALPetStatus m_c;
    DAL.DALPetStatus m_s;
    DAL.DALPetStatus m_b;

    void Start()
    {
        if (S_Labels.Count == S_Buttons.Count)
        {
            for (int i = 0; i < S_Labels.Count; i++)
            {
                B2L.Add(S_Buttons[i], S_Labels[i]);
            }
        }
        foreach (var item in S_Buttons)
        {
            // All buttons share one handler, and that handler acts on every label whichever button
            // was pressed.
            UIEventListener.Get(item.gameObject).onPress = OnPress_ShowLable;
        }

        // Listening starts off each time this display loads, so the audio icon first shows its
        // second sprite.
        DAL.DALPetInfo.CanListen = false;

        SetListen();
        SetSound();

        m_h = DAL.DALPetStatus.GetObjById(StatusHappyID);
        m_e = DAL.DALPetStatus.GetObjById(StatusHungerID);
        m_c = DAL.DALPetStatus.GetObjById(StatusCleanID);
        m_s = DAL.DALPetStatus.GetObjById(StatusSleepID);
        m_b = DAL.DALPetStatus.GetObjById(StatusBeautyID);
    }

    void OnPress_ShowLable(GameObject go, bool on)
    {
        foreach (var item in S_Labels)
        {
            // Labels react only on press-down, and only those with a TweenAlpha. If the tween
            // reports a pending Invoke, it is reset to the beginning; otherwise it is toggled to
            // play the other way.
            if (item.transform.GetComponent<TweenAlpha>() != null && on)
            {
                if (item.transform.GetComponent<TweenAlpha>().IsInvoking())
                {
                    item.transform.GetComponent<TweenAlpha>().ResetToBeginning();
                }
                else
                {
                    item.transform.GetComponent<TweenAlpha>().Toggle();
                }

            }

        }
    }

    void SetSound()
    {
        // Pauses all audio when sound is turned off in the pet settings.
        AudioListener.pause = DAL.DALPetInfo.UseSound ? false : true;
    }
    void SetMusic()
    {

    }

    void SetListen()
    {
        if (DAL.DALPetInfo.CanListen)
        {
            S_AudioControlSprite.spriteName = "yinliang";
        }
        else
        {
            S_AudioControlSprite.spriteName = "yinliang2";
        }
    }
    void SetSelectButtonSprite()
    {

    }
    void SetStatusDegree()
    {
        // Each degree is the status value divided by its maximum, and the bar and its background
        // in ShowStatusDegree use that fraction directly.
        HappyDegree = m_h.GetValue() / m_h.GetMaxValue();
        EatingDegree = m_e.GetValue() / m_e.GetMaxValue();
        ShowerDegree = m_c.GetValue() / m_c.GetMaxValue();
        SleepDegree = m_s.GetValue() / m_s.GetMaxValue();
        BeautyDegree = m_b.GetValue() / m_b.GetMaxValue();

        // While the pet sleeps, no tip opens. Otherwise the needs are checked in the order hunger,
        // sleep, clean, beauty, and only the first one in alert shows its panel, provided the tip
        // instance exists.
        if(!DAL.DALPetInfo.IsSleeping())
        {
            if(m_e.IsAlertValue())
            {
                if(TipBombBoxScirpt.instace!=null)
                {
                    TipBombBoxScirpt.instace.PanelShowEat(false);
                }
            }
            else
            {
                if(m_s.IsAlertValue())
                {
                    if (TipBombBoxScirpt.instace != null)
                    {
                        TipBombBoxScirpt.instace.PanelShowSleep(false);
                    }
                }
                else
                {
                    if(m_c.IsAlertValue())
                    {
                        if(TipBombBoxScirpt.instace!=null)
                        {
                            TipBombBoxScirpt.instace.PanelShowClean(false);
                        }
                    }
                    else
                    {
                        if(m_b.IsAlertValue())
                        {
                            if (TipBombBoxScirpt.instace != null)
                            {
                                TipBombBoxScirpt.instace.PanelShowBeau(false);
                            }
                        }
                    }
                }
            }
        }
       
    }

    void SetExperienceDegree()
    {
        // The fraction of the current level's experience already earned, used directly as the fill
        // amount of the experience sprite.
        ExperienceDegree = DAL.DALPetExp.GetEXPofLevel() / DAL.DALPetExp.GetEXPForUplevel();
    }
    void ShowExperienceDegree()
    {
        SetExperienceDegree();
        S_ExperienceDegree.fillAmount = ExperienceDegree;
    }

    void SetCoinsCount()
    {
        CoinsCount = (DAL.DALPetExp.GetCoinCount());
    }
    void ShowCoinsCount()
    {
        SetCoinsCount();
        L_CoinsCount.text = (CoinsCount.ToString());
    }

    void SetCartNewMessageCount(int count)
    {

    }
    void ShowCartNewMessageCount(int count)
    {
        SetCartNewMessageCount(count);
    }

    void SetLevel()
    {
        NowLevel = DAL.DALPetExp.GetCurrentLevel();
    }
    void ShowLevel()
    {
        SetLevel();
        L_Level.text = (NowLevel.ToString());
    }

    void SetExpAcc()
    {
        NowExpAcc = DAL.DALPetExp.GetEXPAccelerator();
    }

    void ShowExpAcc()
    {
        SetExpAcc();
        L_ExpAcc.text = (NowExpAcc.ToString());
    }

    void ChangeStatusProgressColor(UIProgressBar bar, string ItemId)
    {

        if (!string.IsNullOrEmpty(ItemId))
        {
            // AlertValue is a percentage, so with 20 a bar at 0.2 or lower counts as alerting.
            AlertRate=DAL.DALPetStatus.GetObjById(ItemId).AlertValue;
        }

        // An alerting bar's sprite is set to depth 3 and any other bar's to depth 5, so its
        // drawing order among the other widgets follows the alert state.
        if (bar.value <= AlertRate / 100)
        {
            bar.GetComponent<UISprite>().depth = 3;
        }
        else
        {
            bar.GetComponent<UISprite>().depth = 5;
        }
    }

    void ShowStatusDegree()
    {
        SetStatusDegree();
        P_EntertainmentDegree.value = HappyDegree;
        // The background fills 0.02 past the bar so a thin margin shows beyond its end: a degree
        // of 0.5 gives a fill of 0.52. Below 0.02 both fills are equal, so an almost empty bar
        // shows no margin.
        if (HappyDegree >= 0.02f)
        {
            P_EntertainmentDegreeBg.fillAmount = HappyDegree + 0.02f;
        }
        else
        {
            P_EntertainmentDegreeBg.fillAmount = HappyDegree;
        }

        P_EatingDegree.value = EatingDegree;
        if (EatingDegree >= 0.02f)
        {
            P_EatingDegreeBg.fillAmount = EatingDegree + 0.02f;
        }
        else
        {
            P_EatingDegreeBg.fillAmount = EatingDegree;
        }

        // Each bar takes the degree of the status in its name, as the threshold check further
        // down pairs them: the shower bar shows clean and the beauty bar shows beauty.
        P_ShowerDegree.value = ShowerDegree;
        if (ShowerDegree >= 0.02f)
        {
            P_ShowerDegreeBg.fillAmount = ShowerDegree + 0.02f;
        }
        else
        {
            P_ShowerDegreeBg.fillAmount = ShowerDegree;
        }


        P_SleepDegree.value = SleepDegree;
        if (SleepDegree >= 0.02f)
        {
            P_SleepDegreeBg.fillAmount = SleepDegree + 0.02f;
        }
        else
        {
            P_SleepDegreeBg.fillAmount = SleepDegree;
        }

        p_BeaytyDegree.value = BeautyDegree;
        if (BeautyDegree >= 0.02f)
        {
            p_BeaytyDegreeBg.fillAmount = BeautyDegree + 0.02f;
        }
        else
        {
            p_BeaytyDegreeBg.fillAmount = BeautyDegree;
        }

        // The experience fill and the level label refresh on every frame along with the bars.
        ShowExperienceDegree();
        ShowLevel();

        // Each bar is checked against the alert value of its own status, so the bars and ids must
        // stay paired as listed here.
        ChangeStatusProgressColor(P_EntertainmentDegree, StatusHappyID);
        ChangeStatusProgressColor(P_EatingDegree, StatusHungerID);
        ChangeStatusProgressColor(P_ShowerDegree, StatusCleanID);
        ChangeStatusProgressColor(P_SleepDegree, StatusSleepID);
        ChangeStatusProgressColor(p_BeaytyDegree, StatusBeautyID);

    }

    public void AudioControlButtonClick()
    {
        DAL.DALPetInfo.CanListen = !DAL.DALPetInfo.CanListen;
        SetListen();
        // When listening turns on, the music is muted and the camera moves to the listening view.
        // When it turns off, the camera returns and the music goes back to full volume, but only
        // if sound is enabled.
        if(DAL.DALPetInfo.CanListen)
        {
            _music.volume = 0f;
            GirlMove.instance.SetCameraToListen();
        }
        else
        {
            if (DAL.DALPetInfo.UseSound)
            {
                _music.volume = 1f;
            }
            GirlMove.instance.SetCameraLeven();
        }

    }

    public void SetEnableOrDisable(GameObject UIObject)
    {
        UIObject.SetActive(!UIObject.activeSelf);
    }

    void Update()
    {

        ShowStatusDegree();
    }

    public void ShareScreenShot()
    {
        StartCoroutine(PostScreenshot());
    }

    System.Collections.IEnumerator PostScreenshot()
    {

        // Waiting for the end of the frame lets rendering finish, so ReadPixels captures the
        // completed screen.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        // The texture matches the screen size and has no mipmaps. Apply uploads the read pixels
        // before the texture is passed to the share call.
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture    
        tex.ReadPixels(UnityEngine.Rect.MinMaxRect(0, 0, width, height), 0, 0);
        tex.Apply();
        Debug.LogWarning("share screen shot ...");
        UM_ShareUtility.ShareMedia("Title", "Some text to share", tex);

        // A scene with no object named SleepSceneModifier gets no fade.
        if(GameObject.Find("SleepSceneModifier") != null && GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>() != null)
            GameObject.Find("SleepSceneModifier").GetComponent<FadeIn>().StartFadeIn(1.0f);

        // Destroy it
        Destroy(tex);

    }
}
