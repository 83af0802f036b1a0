/*
 * Polls the pet's experience and switches to the level-up scene when a level is gained. Start
 * loads the data, caches the level values and clears the static NewLevelUp flag. On every 60th
 * frame, Update refreshes those values. If a next level exists and IsLevelUp reports true, it
 * applies UpLevel, sets NewLevelUp and changes the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DAL;

public class UplevelController : MonoBehaviour
{
    /// <summary>
    /// This flag is static, so it survives the scene change and can be read by the level-up scene.
    /// The next Start of this component clears it.
    /// </summary>
    public static bool NewLevelUp = false;
    string LevelUpSceneName = "LevelUp_Scene";
    public int currentLevel;
    public float exp;
    public float expForUpLevel;
    public bool IsTopLevel;

    // Use this for initialization
    void Start()
    {
        DALPetExp.Load();
        RefreshData();
        NewLevelUp = false;
    }

    void RefreshData()
    {
        currentLevel = DALPetExp.GetCurrentLevel();
        IsTopLevel = !DALPetExp.HasNextLevel();
        expForUpLevel = DALPetExp.GetEXPForUplevel();
        exp = DALPetExp.GetEXPofLevel();
    }

    // Update is called once per frame
    void Update()
    {
        // Only frames whose count is a multiple of 60 go further, which is about once a second at
        // 60 fps.
        if (Time.frameCount % 60 != 0)
        {
            return;
        }
        RefreshData();
        
        if (DALPetExp.HasNextLevel() && DALPetExp.IsLevelUp())
        {
            var eff = DALPetExp.UpLevel();

            // A missing level-up event is only logged, and the flag and the scene change still go
            // ahead.
            if (eff == null)
            {
                print("no event for uplevel " + DALPetExp.GetCurrentLevel());
            }

            NewLevelUp = true;
            SceneChangerBehaviourScript.GotoScene(LevelUpSceneName, true);
        }
    }
}
