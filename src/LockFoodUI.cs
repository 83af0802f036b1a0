/*
 * Each food page in a horizontal scroll view sizes itself to that view's panel, and shows a locked
 * overlay when its item needs a higher pet level than the current one. Start fills any missing
 * references by child path or by searching the scene, and sets the overlay's level text. It then
 * calls SetPixelPerfect, which gives the page and the wrap item size the panel's width and places
 * the page at index times that width. Update on any page detects a width change through the wrap
 * item size and lays out again every page found at Start.
 */
using UnityEngine;

public class LockFoodUI : MonoBehaviour
{
    public GameObject LockedUI;
    public UI2DSprite Background;
    public int index;
    private UIPanel ScrollPanel;
    private UIWrapContent WrapContent;
    private LockFoodUI[] LockFoodUIs;

    void Start()
    {
        if (LockedUI == null)
        {
            LockedUI = transform.FindChild("Locked").gameObject;
        }
        // The item is looked up by this GameObject's name, so each page must be named after its
        // item id. The overlay shows only when the unlock level is strictly above the current
        // level.
        LockedUI.SetActive(DAL.DALItemType.GetObjById(name).UnlockLevel > DAL.DALPetExp.GetCurrentLevel()?true:false);
        LockedUI.transform.FindChild("1-Sprite-greenBG/2-Sprite-transparentBG/Label").GetComponent<UILabel>().text =
            string.Format(I2.Loc.LocalizationManager.GetTermTranslation("UnlockLevel{0}"),
            DAL.DALItemType.GetObjById(name).UnlockLevel.ToString());
        print(DAL.DALItemType.GetObjById(name).ItemTypeId+" unlock level"+ DAL.DALItemType.GetObjById(name).UnlockLevel);
        if (Background == null)
        {
            Background = transform.Find("UISlicedSprite_Background").GetComponent<UI2DSprite>();
        }
        if (ScrollPanel == null)
        {
            ScrollPanel = GameObject.Find("Scroll View").GetComponent<UIPanel>();
        }
        if (WrapContent == null)
        {
            WrapContent = GameObject.FindObjectOfType<UIWrapContent>();
        }
        // Every page in the scene is collected so that a resize seen by one page can lay out all
        // of them.
        LockFoodUIs = GameObject.FindObjectsOfType<LockFoodUI>();
        SetPixelPerfect();
    }


    void SetPixelPerfect()
    {
        WrapContent.itemSize = (int)(ScrollPanel.width);
        
        Background.SetDimensions((int)ScrollPanel.width, (int)ScrollPanel.height);
        LockedUI.GetComponent<UI2DSprite>().SetDimensions((int)ScrollPanel.width, (int)ScrollPanel.height);
        // Pages sit side by side, one panel width apart. With a 720-wide panel, index 2 sits at x
        // = 1440.
        transform.localPosition = new Vector3(index * (int)ScrollPanel.width, 0, 0);
        foreach (UISprite sprite in GameObject.FindObjectsOfType<UISprite>())
        {
            sprite.ResetAnchors();
        }
    }
    void Update()
    {
        // itemSize was last set to the panel width, so a mismatch means the panel has been
        // resized. The first page to notice resets the scroll to its origin and lays out every
        // page again. That brings itemSize back in line, so the other pages see no mismatch in the
        // same frame.
        if (WrapContent.itemSize != (int)ScrollPanel.width)
        {
            ScrollPanel.transform.localPosition = new Vector3(0, 0);
            ScrollPanel.clipOffset = new Vector2(0, 0);
            foreach (var item in LockFoodUIs)
            {
                item.SetPixelPerfect();
            }
        }
    }
}
