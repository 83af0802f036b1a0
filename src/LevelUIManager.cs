/*
 * Drives a slide-out menu with two tabs, the pet page and the settings page, plus music and sound
 * toggles. Start hides both pages and shows a loading overlay; a coroutine then puts the panel at
 * its start position and removes the overlay. Opening either tab slides the panel out only if it
 * is closed, and closing always slides it back. The toggle labels are rebuilt from DALPetInfo
 * flags through the localization manager.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;
using DAL;
public class LevelUIManager : MonoBehaviour
{
    public GameObject _obj_panel;

    public GameObject _obj_girl;
    public GameObject _obj_setting;

    public UIButton _button_girl;
    public UIButton _button_setting;

    public UIButton _button;

    public GameObject _obj_background;

    public GameObject _obj_load;

    public Transform _begin;
    public Transform _end;

    /// <summary>
    /// True while the panel is slid out, so switching tabs does not replay the slide.
    /// </summary>
    private bool is_open;

    public UILabel _lablemusic;
    public UILabel _labelSound;

	void Start ()
    {
        _obj_girl.SetActive(false);
        _obj_setting.SetActive(false);
        _obj_background.GetComponent<BoxCollider>().enabled = false;

        _button.gameObject.SetActive(false);

        _obj_load.SetActive(true);

        StartCoroutine(WaitToInitPositon());
        ChangeSoundLabel();
        ChangeMusicLabel();
    }
    /// <summary>
    /// After 0.1 s it puts the panel at its start position, and 0.15 s later it hides the loading
    /// overlay.
    /// </summary>
    private IEnumerator WaitToInitPositon()
    {
        yield return new WaitForSeconds(0.1f);
        _obj_panel.transform.localPosition = _begin.localPosition;
        yield return new WaitForSeconds(0.15f);
        _obj_load.SetActive(false);
    }
    public void ButtonGirl()
    {
        _obj_girl.SetActive(true);
        _obj_setting.SetActive(false);

        _button_girl.normalSprite = "baby1";
        _button_setting.normalSprite = "setting2";

        // The background collider and the close button are active only while a page is open.
        _obj_background.GetComponent<BoxCollider>().enabled = true;
        _button.gameObject.SetActive(true);
        if(!is_open)
        PanelToMove(_begin.localPosition,_end.localPosition);
        is_open = true;
    }
    public void ButtonSetting()
    {
        _obj_girl.SetActive(false);
        _obj_setting.SetActive(true);

        _button_girl.normalSprite = "baby2";
        _button_setting.normalSprite = "setting1";

        _obj_background.GetComponent<BoxCollider>().enabled = true;
        _button.gameObject.SetActive(true);
        if (!is_open)
        PanelToMove(_begin.localPosition, _end.localPosition);
        is_open = true;

        ChangeSoundLabel();
        ChangeMusicLabel();
    }
    public void ButtonClose()
    {
        is_open = false;
        _obj_girl.SetActive(false);
        _obj_setting.SetActive(false);

        _button_girl.normalSprite = "baby2";
        _button_setting.normalSprite = "setting2";

        _obj_background.GetComponent<BoxCollider>().enabled = false;
        _button.gameObject.SetActive(false);
        PanelToMove(_end.localPosition,_begin.localPosition);
    }
    /// <summary>
    /// Restarts the 0.6 s tween from begin to end on every call, even if one is already running.
    /// </summary>
    private void PanelToMove(Vector3 begin, Vector3 end)
    {
        TweenPosition temp = _obj_panel.GetComponent<TweenPosition>();
        temp.enabled = true;
        temp.from = begin;
        temp.to = end;
        temp.duration = 0.6f;
        temp.ResetToBeginning();
        temp.PlayForward();
    }

    public void OpenOrCloseMusic()
    {
        DALPetInfo.UseMusic = !DALPetInfo.UseMusic;
        ChangeMusicLabel();
    }
    /// <summary>
    /// While music is on, the label shows the Close term; while it is off, it shows the OPen term.
    /// The sound label follows the same rule.
    /// </summary>
    private void ChangeMusicLabel()
    {
        if(DALPetInfo.UseMusic)
        {
            _lablemusic.text = LocalizationManager.GetTermTranslation("Close"); 
        }
        else
        {
           _lablemusic.text = LocalizationManager.GetTermTranslation("OPen");
        }
    }
    public void OpenOrCloseSound()
    {
        DALPetInfo.UseSound = !DALPetInfo.UseSound;
        ChangeSoundLabel();
    }
    private void ChangeSoundLabel()
    {
        if (DALPetInfo.UseSound)
        {
            _labelSound.text = LocalizationManager.GetTermTranslation("Close");
        }
        else
        {
            _labelSound.text = LocalizationManager.GetTermTranslation("OPen");
        }
    }

}
