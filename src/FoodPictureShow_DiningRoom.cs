/*
 * Adds food pictures to a UIGrid, using an atlas loaded from Resources in Start, and keeps a count
 * of the pictures added that is never allowed below zero. Each call to InitTheShowObject creates
 * one picture from the FoodUI prefab, sets its sprite from FoodSpriteName, and lays the grid out
 * again.
 */
using UnityEngine;

public class FoodPictureShow_DiningRoom : MonoBehaviour
{
    /// <summary>
    /// The count is unsigned, which is why DecreaseFoodNumber checks it first: lowering 0 would
    /// wrap it to 4294967295.
    /// </summary>
    private uint FoodNumber = 0;

    public GameObject NoFoodUI;
    public GameObject FoodUI;
    public UIGrid FoodUIGrid;
    private UIAtlas FoodAtlas;

    public string FoodSpriteName = string.Empty;

    void Start()
    {
        try
        {
            // A failed load is only logged, and FoodAtlas stays null.
            FoodAtlas = (UIAtlas)Resources.Load("FoodStore_Atlas/FoodStore Atlas", typeof(UIAtlas));
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Uses the FoodSpriteName field for the sprite. Errors while setting the sprite are logged and
    /// the picture is still added.
    /// </summary>
    public void InitTheShowObject(int count, string foodSpName)
    {
        FoodNumber++;

        GameObject FoodUIObject = Instantiate(FoodUI) as GameObject;
        FoodUIObject.transform.parent = FoodUIGrid.transform;
        FoodUIObject.transform.localPosition = new Vector3(0, 0, 0);
        FoodUIObject.transform.localRotation = Quaternion.identity;
        FoodUIObject.transform.localScale = new Vector3(1, 1, 1);

        GameObject foodpicture = FoodUIObject.transform.Find("Control - Colored Button").gameObject;

        try
        {
            foodpicture.GetComponent<UISprite>().atlas = FoodAtlas;
            foodpicture.GetComponent<UISprite>().spriteName = FoodSpriteName;
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }

        FoodUIGrid.Reposition();
    }

    public void DecreaseFoodNumber()
    {
        if (FoodNumber >= 1)
        {
            FoodNumber--;
        }
    }

}
