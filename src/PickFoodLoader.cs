/*
 * Fills in a shop entry for the food item whose id is set in the editor, and buys that item on
 * request. Start loads pet data and looks up the item. It then sets the item's sprite, the cost
 * label and the hunger-gain label, finding either label under the parent by path if it is not
 * assigned. If no BuyOne prefab is given, Start loads one from Resources. Buy reloads the data and
 * compares the coins with the cost. If there are enough coins, it spawns BuyOne under this entry,
 * records the purchase, subtracts the cost and reports the result.
 */
using UnityEngine;

public class PickFoodLoader : MonoBehaviour
{
    public GameObject BuyOne;
    public UILabel _UILabel_CostCoins;
    public UILabel _UILabel_AddEatingDegree;
    public UISprite _UISprite_Food;


    //SET ON EDITOR
    public string _FoodItemId = string.Empty;

    public string _UILabel_CostCoins_Str = "Sprite - CostCoinsNumber/Label - CostCoinsNumber";
    public string _UILabel_AddEatingDegree_Str = "Sprite - AddEatingDegree/Label - AddEatingDegree";
    public string _StatusId_Hunger = "S_hunger";

    public int _UpdateFrameCount = 10;
    void Start()
    {
        DAL.DALPetExp.Load();
        
        // If the id matches no item, Start stops here, so the labels, the sprite and the BuyOne
        // prefab stay as set in the editor.
        var FoodItem = DAL.DALPetItem.GetObjById(_FoodItemId);

        if (FoodItem == null)
        {
            GLConsole.Log("PickFoodLoader:Start:Not Foud Item Id : " + _FoodItemId);
            return;
        }


        _UISprite_Food.spriteName = FoodItem.GetResourceId();
        if (_UILabel_CostCoins == null)
        {
            var obj = base.transform.parent.Find(_UILabel_CostCoins_Str);
            if (obj != null)
            {
                _UILabel_CostCoins = obj.GetComponent<UILabel>();
            }
        }
        _UILabel_CostCoins.text = FoodItem.UnlockCoins.ToString();


        if (_UILabel_AddEatingDegree == null)
        {
            var obj = base.transform.parent.Find(_UILabel_AddEatingDegree_Str);
            if (obj != null)
            {
                _UILabel_AddEatingDegree = obj.GetComponent<UILabel>();
            }
        }

        double AddEatingDegreeValue = 0;
        // The hunger gain is read from the eat event's status effects. If the event is missing, or
        // its effects have no hunger entry, the caught exception leaves the value at 0.
        var eff = DAL.DALEvent.E_EatItem(_FoodItemId);
        if (eff != null)
        {
            try
            {
                AddEatingDegreeValue = eff.StatusEffectDict[_StatusId_Hunger];
            }
            catch { }
        }

        // The sign is added only for non-negative values, because a negative number already prints
        // its own minus. So 15 shows as +15%, 0 as +0% and -5 as -5%.
        _UILabel_AddEatingDegree.text = (AddEatingDegreeValue >= 0 ? "+" : "") + AddEatingDegreeValue.ToString() + "%";
        

        if (BuyOne == null)
        {
            BuyOne = (GameObject)Resources.Load("BuyOne");
        }
    }



    public void Buy()
    {
        DAL.DALPetExp.Load();
        var FoodItem = DAL.DALPetItem.GetObjById(_FoodItemId);

        if (FoodItem == null)
        {
            GLConsole.Log("PickFoodLoader:Buy:Not Foud Item Id : " + _FoodItemId);
            return;
        }

        // When the coin count equals the cost, the purchase goes ahead, so buying can bring the
        // count down to exactly zero.
        if (DAL.DALPetExp.GetCoinCount() < FoodItem.UnlockCoins)
        {
            OnNotEnoughConis();
            return;
        }

        //***play paper animation
        GameObject paper = GameObject.Instantiate(BuyOne) as GameObject;
        paper.transform.parent = gameObject.transform; 
        // The spawned object is a child of this entry, placed 290 units above it at unit scale.
        paper.transform.localPosition = new Vector3(0,290, 0);
        paper.transform.localScale = new Vector3(1, 1, 1);


        FoodItem.Buy();
        Debug.Log("Buy");
        print(DAL.DALPetExp.GetCoinCount());
        DAL.DALPetExp.SubCoin(FoodItem.UnlockCoins);
        print(DAL.DALPetExp.GetCoinCount());
        OnBought();
        
        return;
    }

    void OnNotEnoughConis()
    {
        print("not engouth coins to buy "+_FoodItemId);
    }

    void OnBought()
    {
        print("bought " + _FoodItemId);
    }
}
