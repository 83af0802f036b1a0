/*
 * Shortly after the scene starts, scrolls the pager to the page named by the saved current page,
 * then hides the assigned background sprite.
 */
using UnityEngine;
using System.Collections;

public class PickFood_CenterOnStart : MonoBehaviour {
    public GameObject _sprite_bg;
    
    IEnumerator Start () 
    {
        yield return new WaitForSeconds(0.05f);
        Center();
        yield return new WaitForSeconds(0.1f);
        _sprite_bg.SetActive(false);
    }

    void Center()
    {
        string pageName = DAL.DALPetInfo.CurrentPage;
        var UICenterOnClicks = FindObjectsOfType<UICenterOnClick>();
        foreach (var item in UICenterOnClicks)
        {
            if (item.name == pageName)
            {
                Debug.Log("center on : " + pageName);
                // The spring strength is raised before centering so the view moves quickly to the
                // page. If no page name matches, only a warning is logged and the view stays where
                // it is.
                FindObjectOfType<UICenterOnChild>().springStrength = 1000;
                FindObjectOfType<UICenterOnChild>().CenterOn(item.transform);
                return;
            }
        }
        Debug.LogWarning("not found Page : " + pageName);
        return;

    }

}
