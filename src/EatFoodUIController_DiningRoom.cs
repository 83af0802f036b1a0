/*
 * Builds a row of food buttons, one for each bought food item of the food type, and eats one unit
 * when a button is clicked. ShowFoodItems loads item ids and counts into BoughtFoodsDictionary and
 * creates one child per id, named by that id. Eat later finds the child by that name, reads the
 * count back from its label, updates the UI and dictionary, and reports the meal to DALPetItem and
 * DALPetStatus. Update watches the child count and calls ShowFoodItems again when the row empties
 * or the no-food placeholder sits next to real items.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DAL;

public class EatFoodUIController_DiningRoom : MonoBehaviour
{
    /// <summary>
    /// Local position for each new item; UIGrid.Reposition lays the items out afterwards.
    /// </summary>
    private Vector3 ItemPosition = new Vector3(0, -180, 0);

    public GameObject NoFoodUI;
    public GameObject FoodUI;
    public GameObject FoodMoveButtons;
    public float ItemDistance;

    public string FoodTypeID = "T_food";
    public string _StatusId_Hunger = "S_hunger";

    public GameObject EatOne;
    public GameObject EatMoveTO;
    public GameObject LeftFood;
    public GLAniController _anictl;

    public GameObject middle;

    /// <summary>
    /// Single-entry animation and sound arrays, passed as pairs to MStartInteractiveAnimation: one
    /// pair for refusing when full, one for chewing.
    /// </summary>
    private string[] _anifull = { "f02_sit_00" };
    private string[] _sndfull = { "c/eat-refuse_001" };
    private string[] _anichew={"f02_sit_01"};
    private string[] _sndchew={"c/eat-chew_001"};
    
    private List<DALPetItem> BoughtAllFood = new List<DALPetItem>();
    /// <summary>
    /// Maps item id to bought count. A refill adds or overwrites entries, and Eat removes an entry
    /// when its last unit is eaten.
    /// </summary>
    private Dictionary<String, int> BoughtFoodsDictionary = new Dictionary<String, int>();

    /// <summary>
    /// Refills the list from the food type, then copies each item's bought count into the
    /// dictionary. A repeated id overwrites its earlier count, so the last entry wins.
    /// </summary>
    private void GetBoughtFoodsTypeAndCount()
    {
        BoughtAllFood.Clear();

        DALItemType foodTypeobj = DALItemType.GetObjById(FoodTypeID);

        foodTypeobj.FillBoughtItemList(BoughtAllFood, 20);

        foreach (DALPetItem petItem in BoughtAllFood)
        {
            if (!BoughtFoodsDictionary.ContainsKey(petItem.ItemId))
            {
                BoughtFoodsDictionary.Add(petItem.ItemId, petItem.GetBoughtCount());
            }
            else
            {
                BoughtFoodsDictionary[petItem.ItemId] = petItem.GetBoughtCount();
            }
        }
    }

    /// <summary>
    /// Picks one of three layouts by item count. With 0 it shows the placeholder and stops. With 1
    /// to 3 the row is centred and does not scroll. With 4 or more it uses wrap scrolling, arrow
    /// buttons and a top-left pivot shifted to x -190. For example, 2 foods give a centred row
    /// without arrows, while 5 foods give a scrolling row.
    /// </summary>
    private void ShowFoodItems()
    {
        GetBoughtFoodsTypeAndCount();

        if (BoughtFoodsDictionary.Count == 0)
        {
            FoodMoveButtons.SetActive(false);

            GameObject NoFoodUIObject = Instantiate(NoFoodUI) as GameObject;
            NoFoodUIObject.transform.parent = transform;
            // The placeholder sits at z 80 in front of the grid. The early return below skips the
            // grid reposition.
            NoFoodUIObject.transform.localPosition = new Vector3(0, 0, 80);
            NoFoodUIObject.transform.localRotation = Quaternion.identity;
            NoFoodUIObject.transform.localScale = new Vector3(1, 1, 1);

            GetComponent<UIGrid>().pivot = UIWidget.Pivot.Center;
            transform.localPosition = new Vector3(0, -180, 0);

            return;
        }
        else if (BoughtFoodsDictionary.Count <= 3)
        {
            this.GetComponent<UIWrapContent>().enabled = false;
            FoodMoveButtons.SetActive(false);

            GetComponent<UIGrid>().pivot = UIWidget.Pivot.Center;
            transform.localPosition = new Vector3(0, -180, 0);
        }
        else
        {
            this.GetComponent<UIWrapContent>().enabled = true;
            FoodMoveButtons.SetActive(true);

            GetComponent<UIGrid>().pivot = UIWidget.Pivot.TopLeft;
            transform.localPosition = new Vector3(-190, -180, 0);
        }
       
        // Leaves the loop at the first id that already has a child, so a repeat call does not add
        // that item a second time.
        foreach (KeyValuePair<String, int> boughtFoodItems in BoughtFoodsDictionary)
        {
            if (transform.FindChild(boughtFoodItems.Key) != null)
                break;

            DALPetItem petitem = DALPetItem.GetObjById(boughtFoodItems.Key);

            GameObject FoodUIObject = Instantiate(FoodUI) as GameObject;
            FoodUIObject.transform.parent = transform;
            FoodUIObject.transform.localPosition = ItemPosition;
            FoodUIObject.transform.localRotation = Quaternion.identity;
            FoodUIObject.transform.localScale = new Vector3(1, 1, 1);

            String FoodSpriteName = petitem.GetResourceId();
            FoodUIObject.transform.GetComponentInChildren<FoodSpriteButton_DiningRoom>().ItemId = boughtFoodItems.Key;

            UIButton foodbutton = FoodUIObject.transform.Find("Control - Colored Button - FoodPic").GetComponent<UIButton>();

            // The child's name must equal the item id, because Eat and FoodSpriteButton_DiningRoom
            // look it up by that name.
            FoodUIObject.name = boughtFoodItems.Key;
            FoodUIObject.transform.Find("Control - Colored Button - FoodPic").GetComponent<UISprite>().spriteName = FoodSpriteName;

            foodbutton.normalSprite = FoodSpriteName;
            foodbutton.hoverSprite = FoodSpriteName;
            foodbutton.pressedSprite = FoodSpriteName;
            foodbutton.pressedSprite = FoodSpriteName;

            // The count is stored only as label text, and Eat parses it back, so this label must
            // hold a plain integer.
            FoodUIObject.transform.Find("UISlicedSprite - Dish/Sprite - FoodNumber - Background/FoodNumber_Label").GetComponent<UILabel>().text = boughtFoodItems.Value.ToString();
        }
        GetComponent<UIGrid>().Reposition();

        // MoveRelative by the negated local position brings the scroll view back to its origin and
        // adds 10 on z. For example, a view at (120,0,0) moves by (-120,0,10).
        GameObject.Find("Scroll View").transform.GetComponent<UIScrollView>().MoveRelative(GameObject.Find("Scroll View").transform.localPosition * -1 + new Vector3(0, 0, 10));

        GetComponent<UIGrid>().repositionNow = true;
    }

    /// <summary>
    /// When hunger is almost full, plays the refusal animation if an animator exists and returns
    /// true, so Eat stops before anything is consumed.
    /// </summary>
    public bool IsFull()
    {
        if(DAL.DALPetStatus.GetObjById("S_hunger").IsAlmostFull())
        {
            if (_anictl != null)
            {
                _anictl.MStartInteractiveAnimation(_anifull, _sndfull, false);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Eats one unit of the clicked food. With clickEat set, it first spawns a flying copy of the
    /// sprite. On the last unit the whole item is removed; otherwise the eaten sprite is replaced
    /// by a fresh button. Then the count drops and the meal's status effects are applied.
    /// </summary>
    public void Eat(GameObject EatedFood,bool clickEat)
    {
        if (EatedFood == null)
            return;

        if(IsFull())
            return;


        string foodId = EatedFood.GetComponent<FoodSpriteButton_DiningRoom>().ItemId;

        GameObject FoodContainer = transform.FindChild(foodId).gameObject;
        UILabel FoodLabel = FoodContainer.transform.FindChild("UISlicedSprite - Dish/Sprite - FoodNumber - Background/FoodNumber_Label").GetComponent<UILabel>();
        // Int32.Parse throws if the label does not hold an integer.
        int foodNumber = Int32.Parse(FoodLabel.text);


        if(clickEat)
        {
            GameObject clone = Instantiate(EatOne) as GameObject;


            // Adds DestroyWithTime when the EatOne prefab lacks it.
            if (clone.GetComponent<DestroyWithTime>() == null)
            {
                clone.AddComponent<DestroyWithTime>();
            }

            // The copy is parented to this object's parent, so it is not counted among the grid
            // children that Update checks.
            clone.transform.parent = transform.parent;
            clone.transform.localScale = new Vector3(1, 1, 1);
            clone.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = EatedFood.GetComponent<UISprite>().spriteName;
            clone.transform.localPosition = EatedFood.transform.localPosition;
            // The copy's sprite tweens from the middle marker to the EatedFoodContainer object.
            clone.transform.FindChild("Sprite").GetComponent<TweenPosition>().from = middle.transform.localPosition;
            clone.transform.FindChild("Sprite").GetComponent<TweenPosition>().to = GameObject.Find("EatedFoodContainer").transform.localPosition;
        }

        // For the last unit, removes the id from the dictionary and destroys the whole item, not
        // just the sprite.
        if (foodNumber == 1)
        {
            if (BoughtFoodsDictionary.ContainsKey(foodId))
            {
                BoughtFoodsDictionary.Remove(foodId);
            }

            print(EatedFood.transform.parent.name);
            Transform FoodInstance = transform.Find(foodId);

            // Moves the item under the drag-drop root, when there is one, so it leaves this grid's
            // children before it is destroyed.
            if (UIDragDropRoot.root != null)
            {
                FoodInstance.parent = UIDragDropRoot.root;
            }

            Vector3 pos = FoodInstance.localPosition;
            pos.z = 0f;
            FoodInstance.localPosition = pos;

            if (GetComponent<TweenPosition>() != null)
                GetComponent<TweenPosition>().enabled = false;

            if (GetComponent<SpringPosition>() != null)
                GetComponent<SpringPosition>().enabled = false;

            // Mark the table as changed
            NGUITools.MarkParentAsChanged(FoodInstance.gameObject);
            //Make sure the item goes away when clicked
            NGUITools.Destroy(FoodInstance.gameObject);
            GameObject.Find("Scroll View").transform.GetComponent<UIScrollView>().MoveRelative(GameObject.Find("Scroll View").transform.localPosition * -1 + new Vector3(0, 0, 10));
            // Reposition the items
            GetComponent<UIGrid>().repositionNow = true;
            GetComponent<UIWrapContent>().SortAlphabetically();
        }
        else
        {
            // With units left, places a new button under the item, using the item id as its sprite
            // name, and destroys the eaten sprite at once.
            GameObject LeftFoodPrefab = Instantiate(LeftFood) as GameObject;

            LeftFoodPrefab.GetComponent<UISprite>().spriteName = foodId;
            LeftFoodPrefab.GetComponent<UIButton>().normalSprite = foodId;

            LeftFoodPrefab.transform.parent = transform.Find(foodId).gameObject.transform;
            LeftFoodPrefab.transform.localScale = new Vector3(1, 1, 1);

            NGUITools.DestroyImmediate(EatedFood);
        }


        // For example, a count of 3 becomes 2 and the label shows "2".
        foodNumber--;

        if (BoughtFoodsDictionary.ContainsKey(foodId))
        {
            BoughtFoodsDictionary[foodId] -= 1;
        }

        // Text
        FoodLabel.text = foodNumber.ToString();

        // If the id is unknown, the method logs and returns after the label and dictionary have
        // already been decremented.
        DALPetItem DALobj = DALPetItem.GetObjById(foodId);

        if (DALobj == null)
        {
            GLConsole.Log("PickFoodLoader:Buy:Not Foud Item Id : " + foodId);
            return;
        }

        // The chew animation plays whether or not an event comes back; status effects are applied
        // only when it does.
        DALEvent OperationResult = DALobj.Eat();
        if (_anictl != null)
        {
            _anictl.MStartInteractiveAnimation(_anichew, _sndchew, false);
        }
        if (OperationResult != null)
        {
            print(OperationResult.ToString());

            DAL.DALPetStatus.UpdateStatusByEffectDict(OperationResult.StatusEffectDict);
        }
        else
        {
            print("no eat event for " + DALobj.ItemId);
        }
    }

    /// <summary>
    /// Finds an animator if none is assigned and builds the row, then loads fallback prefabs from
    /// Resources. ShowFoodItems does not use those prefabs, so this order is safe.
    /// </summary>
    void Start()
    {
        if (_anictl == null)
        {
            _anictl = FindObjectOfType<GLAniController>();
        }
        ShowFoodItems();

        if (EatOne == null)
        {
            EatOne = Resources.Load("EatOne") as GameObject;
        }

        if (LeftFood == null)
        {
            LeftFood = Resources.Load("Control - Colored Button - FoodPic") as GameObject;
        }
    }

    public void Left_Click()
    {
        Click_Direction(-1);
    }

    public void Right_Click()
    {
        Click_Direction(1);
    }

    /// <summary>
    /// Moves the panel by one item width. Any argument other than 1 or -1 becomes 0, so the panel
    /// stays put. For example, with itemSize 190 and the panel at x 0, Right_Click springs it to x
    /// 190 at strength 6. Culling is turned off and the items are sorted again afterwards.
    /// </summary>
    private void Click_Direction(int i)
    {
        if (i != 1 && i != -1)
        {
            print("argument must be 1 or -1");
            i = 0;
        }
        UIPanel panel = transform.parent.GetComponent<UIPanel>();

        int itemDistance = GetComponent<UIWrapContent>().itemSize;
        Vector3 dest = -panel.cachedTransform.InverseTransformPoint(transform.position);
        dest.z = panel.cachedTransform.localPosition.z;
        dest.x = panel.cachedTransform.localPosition.x + i * itemDistance;
        dest.y = panel.cachedTransform.localPosition.y;

        SpringPanel.Begin(transform.parent.GetComponent<UIPanel>().cachedGameObject, dest, 6f);

        GetComponent<UIWrapContent>().cullContent = false;
        GetComponent<UIWrapContent>().SortAlphabetically();
    }

    void Update()
    {
        // Hides the arrows once three or fewer children remain, for example after eating the last
        // unit of a fourth food.
        if (transform.childCount <= 3 && FoodMoveButtons.activeSelf)
        {
            FoodMoveButtons.SetActive(false);
        }

        // Rebuilds when the row is empty, or when a child named Item 0_NoFood sits next to other
        // children.
        if (transform.childCount == 0 || (transform.FindChild("Item 0_NoFood") != null && transform.childCount > 1 ))
        {
            ShowFoodItems();
        }
    }
}
