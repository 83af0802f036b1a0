/*
 * Sets a food button's sprite and ItemId from its parent's name, and on click asks the scene's
 * EatFoodUIController_DiningRoom to eat that food.
 */
using UnityEngine;

public class FoodSpriteButton_DiningRoom : MonoBehaviour {

    private EatFoodUIController_DiningRoom TargetComponent;

    public string ItemId = string.Empty;

    void Start()
    {
        TargetComponent = FindObjectOfType<EatFoodUIController_DiningRoom>();

        // The controller names each food item after its item id, so the parent's name serves as
        // both the sprite name and the id. Start overwrites whatever ItemId was assigned before.
        transform.GetComponent<UISprite>().spriteName = transform.parent.name;

        ItemId = transform.parent.name;
    }

    public void FoodButtonClick()
    {
        if (TargetComponent != null)
        {
            TargetComponent.Eat(gameObject,true);
        }
        else
        {
            Debug.Log("Eat function target is null");
        }
    }
}
