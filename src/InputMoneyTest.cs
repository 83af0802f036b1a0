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
        // Adds only when the amount is a number, not negative, and the total stays at most 9999;
        // the input closes in either case.
        int money;
        if (int.TryParse(UIMoneyInput.value, out money) && 0 <= money && money + DALPetExp.GetCoinCount() <= 9999)
        {
            DALPetExp.AddCoin(money);
        }

        UIMoneyInput.gameObject.SetActive(false);
    }

}
