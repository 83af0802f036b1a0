/*
 * Shows the new level and the coin reward for it, and grants the coins once per level-up. The
 * grant is gated by UplevelController.NewLevelUp, which this scene clears. Also offers a share
 * message through the share utility.
 */
using UnityEngine;
using DAL;

public class LevelUpRewards_UIController : MonoBehaviour
{
    public UILabel L_Level;
    public UILabel L_GiveCoins;
    public UILabel L_UnlockFoodStore;
    public GameObject UnlockItem;

    public LevelUpRewards_UIController() { }

    void Start()
    {
         int Level = DALPetExp.GetCurrentLevel();
		 L_Level.text = Level.ToString();

        // The event is looked up by level minus one; for example, reaching level 5 reads the event
        // for 4. The n0 format adds group separators, so 1500 shows as +1,500 in cultures that use
        // commas.
        DALEvent eventInfo = DALEvent.E_UpLevel((int)Level - 1);
        if (eventInfo != null)
        {
			L_GiveCoins.text = "+" + eventInfo.GiveCoins.ToString("n0");

		 if(UplevelController.NewLevelUp)
         {
            // The flag is cleared before the coins are added, so reopening this scene shows the
            // reward without granting it again.
            UplevelController.NewLevelUp = false;		
			DALPetExp.AddCoin(eventInfo.GiveCoins);
		 }		
        }
        else
        {
            Debug.Log("Error: No level Up event");
        }
    }

    private string shareLink = "https://play.google.com/store/apps/details?id=com.example.talkinggame";
    public void ButtonShare()
    {
        Share();
    }

    private void Share()
    {
        UM_ShareUtility.ShareMedia("Share to Friends", "I found a Cool talking Game,the link is " + shareLink +" ,I Wish play with you.Come join me!");
    }
}
