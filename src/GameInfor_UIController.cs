/*
 * Shows the pet's name, level and experience accelerator on labels, saves a new name from an input
 * field, and opens a fixed web page.
 */
using UnityEngine;
using DAL;

public class GameInfor_UIController : MonoBehaviour
{
    public UILabel L_Level;
    public UILabel L_NameShow;
    public UILabel L_NameShow1;
    public UILabel L_Acc1;
    public UILabel L_Acc2;
    public UIInput I_NameInput;

    public GameInfor_UIController() { }

    void Start()
    {
        this.L_NameShow.text = DALPetInfo.GetPetName();
        this.L_NameShow1.text = DALPetInfo.GetPetName();
        this.L_Level.text = DALPetExp.GetCurrentLevel().ToString();

        string acc = DALPetExp.GetEXPAccelerator().ToString();

        this.L_Acc1.text = acc;
        this.L_Acc2.text = acc;
        L_Acc1.text = L_Acc2.text;
    }

    /// <summary>
    /// Saves the typed name, then reads it back, so both labels show the stored value rather than
    /// the raw input.
    /// </summary>
    public void SetName()
    {
        DALPetInfo.SetPetName(this.I_NameInput.value);
        this.L_NameShow.text = DALPetInfo.GetPetName();
        this.L_NameShow1.text = DALPetInfo.GetPetName();
    }

   
    public void OpenURL()
    {
        string url = "http://portal.example/portal.php?mod=view&aid=91";
        Application.OpenURL(url);
    }

}
