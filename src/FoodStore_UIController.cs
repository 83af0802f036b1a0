/*
 * Marks food categories the pet's level has not yet unlocked with a lock sprite, and wires every
 * category button to open the pick-food scene.
 */
using UnityEngine;

public class FoodStore_UIController : MonoBehaviour
{
    public FoodStore_UIController() { }

    public static string CurrentPage = string.Empty;

    void Start()
    {

        UIEventListener[] TargetItems = FindObjectsOfType<UIEventListener>();

        foreach (UIEventListener item in TargetItems)
        {
            // The object name of each UIEventListener is used as an item type id. Locked items
            // still get the click handler assigned.
            if (DAL.DALPetExp.GetCurrentLevel() < DAL.DALItemType.GetObjById(item.name).UnlockLevel)
            {
                item.transform.Find("Sprite").GetComponent<UISprite>().spriteName = "Lock-Upgradeawards";
            }

            item.onClick = ClickFoodButton;
        }
    }

    public void ClickFoodButton(GameObject sender)
    {
        // The pick-food scene reads the opened category from DALPetInfo.CurrentPage after the scene
        // change.
        DAL.DALPetInfo.CurrentPage = sender.name;

        print(DAL.DALPetInfo.CurrentPage);

        SceneChangerBehaviourScript.GotoScene("Scene_PickFood", true);
    }

}
