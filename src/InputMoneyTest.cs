using UnityEngine;
using DAL;

public class InputMoneyTest : MonoBehaviour
{

    public UIInput UIMoneyInput;

    void Start()
    {

    }

    public void InputMoney()
    {
        // Adds only when the amount is not negative and the total stays at most 9999; the input
        // closes in either case.
        if (0 <= int.Parse(UIMoneyInput.value) && int.Parse(UIMoneyInput.value) + DALPetExp.GetCoinCount() <= 9999)
        {
            DALPetExp.AddCoin(int.Parse(UIMoneyInput.value));
        }

        UIMoneyInput.gameObject.SetActive(false);
    }

}
