/*
 * Shows the level map: children named "LevelupunlockItems - N" are the level buttons. After a 0.2
 * s delay, levels 1 through the current one get the completed look and the view centres on a
 * level. On the first frame the person marker is placed. If UplevelController.NewLevelUp is set,
 * the view starts on the previous level and the marker walks to the new one; otherwise both sit on
 * the current level. Clicking any button, or the end of the walk, leads to the rewards scene.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;
using DAL;

public class LevelUp_UIController : MonoBehaviour
{
    public GameObject PersonMove;
    private int CurrentLevel;

    public UILabel min_label;
    public GameObject _upgrade_spund;
    private bool is_load = true;
    string LevelUpSceneName = "Scene_LevelUpRewards";
    public LevelUp_UIController() { }

    void Start()
    {
        CurrentLevel = DALPetExp.GetCurrentLevel();

        StartCoroutine(CenterCurrentLevel());

        foreach (Transform item in transform)
        {
            if (item.GetComponent<UIButton>() != null)
            {
                UIEventListener.Get(item.gameObject).onClick = ClickButton;
            }
        }
    }
    /// <summary>
    /// Runs LevelUpAni once, on the first frame after Start.
    /// </summary>
    void Update()
    {
        if(is_load)
        {
            is_load = false;
            LevelUpAni();
        }
    }
   
    /// <summary>
    /// Any button loads the rewards scene at once; TweenMoveEnd does the same after a 2 s wait.
    /// </summary>
    public void ClickButton(GameObject Self)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(LevelUpSceneName);
    }

    private System.Collections.IEnumerator CenterCurrentLevel()
    {
        yield return new WaitForSeconds(0.2f);

        UICenterOnChild center = transform.GetComponent<UICenterOnChild>();
        print(CurrentLevel);
        print(center);

        // Level numbers below 1 are clamped to 1, so at level 1 both target and from are item 1.
        Transform _target = transform.FindChild("LevelupunlockItems - " + (CurrentLevel < 1 ? 1 : CurrentLevel));
        Transform _from = transform.FindChild("LevelupunlockItems - " + (CurrentLevel - 1 < 1 ? 1 : CurrentLevel - 1));
        if (center != null && _target.transform != null)
        {
            // Strength 1000 makes the first centring nearly instant, and after 1 s it drops back
            // to 8 for normal dragging. A new level-up centres on the previous level so the walk
            // can be seen.
            center.springStrength = 1000;
            if (UplevelController.NewLevelUp)
            {
                center.CenterOn(_from);
            }
            else
            {
                center.CenterOn(_target);
            }
        }
        // Gives every reached level the completed look: no gift icon, the upgrade sprite and the
        // colours of min_label.
        for (int i = 1; i <= CurrentLevel; i++)
        {
            Transform pastLevel = transform.FindChild("LevelupunlockItems - " + i);
            if (pastLevel != null)
            {
                pastLevel.FindChild("gift - Sprite").gameObject.SetActive(false);
                pastLevel.GetComponent<UISprite>().spriteName = "LevelButton-Upgrade";
                pastLevel.GetComponent<UIButton>().normalSprite = "LevelButton-Upgrade";
                pastLevel.FindChild("Label").gameObject.GetComponent<UILabel>().effectColor = min_label.effectColor;
                pastLevel.FindChild("Label").gameObject.GetComponent<UILabel>().color = min_label.color;
            }
        }

        yield return new WaitForSeconds(1f);
        center.springStrength = 8;
    }


    private void LevelUpAni()
    {
        Transform _target = transform.FindChild("LevelupunlockItems - " + (CurrentLevel < 1 ? 1 : CurrentLevel));
        Transform _from = transform.FindChild("LevelupunlockItems - " + (CurrentLevel - 1 < 1 ? 1 : CurrentLevel - 1));
        // At level 1, the start is lowered by 0.2 so that, after the 0.2 lift below, the marker
        // starts on item 1 and rises 0.2 to its resting height. At level 5, for example, it goes
        // from 0.2 above item 4 to 0.2 above item 5.
        Vector3 _fromPosition = _from.position;
        if (CurrentLevel == 1)
        {
            _fromPosition = _fromPosition - new Vector3(0,0.2f,0);
        }
        
        print(_from);
        if (UplevelController.NewLevelUp)
        {
            PersonMove.transform.position = _fromPosition + new Vector3(0, 0.2f, 0);

            TweenPosition temp = PersonMove.GetComponent<TweenPosition>();
            if (temp != null)
            {
                temp.SetStartToCurrentValue();
                // The end point is given in this object's local space, while the start is taken
                // from the marker's current value.
                temp.to = transform.InverseTransformPoint(_target.transform.position + new Vector3(0, 0.2f, 0));
                print(temp.to);
                temp.Toggle();
            }
            _upgrade_spund.SetActive(true);
        }
        else
        {
            PersonMove.transform.position = _target.position + new Vector3(0, 0.2f, 0);
        }
    }
    public void TweenMoveEnd()
    {
        StartCoroutine(WaitToLevelUpReward());
    }
    private IEnumerator WaitToLevelUpReward()
    {
        yield return new WaitForSeconds(2f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(LevelUpSceneName);
    }
}
