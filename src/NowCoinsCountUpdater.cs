/*
 * Shows the saved coin count on the attached label, and when the count changes it eases the shown
 * number toward the new value over several frames.
 */
using DAL;
using UnityEngine;

public class NowCoinsCountUpdater : MonoBehaviour {

    UILabel uiLabelForCoins;
    public float NowCoinsCount;
    public int CurrentShowCoinsCount = 0;
    public int TargetCoinsCount;

    void Start()
    {
        DALPetExp.Load();
        NowCoinsCount = DALPetExp.GetCoinCount();
        uiLabelForCoins = GetComponent<UILabel>();
        if (uiLabelForCoins!=null)
        {
            uiLabelForCoins.text = DALPetExp.GetCoinCount().ToString("n0");
        }
    }
	// Update is called once per frame
	void Update () {
        TargetCoinsCount = DALPetExp.GetCoinCount();
        if (TargetCoinsCount != CurrentShowCoinsCount)
        {
            // Each frame closes 20% of the remaining gap. Going from 100 toward 200, the float
            // reads 120, then 136, then 148.8. Updating stops once the rounded value equals the
            // target.
            NowCoinsCount = Mathf.Lerp(NowCoinsCount, TargetCoinsCount, 0.2f);
            CurrentShowCoinsCount = Mathf.RoundToInt(NowCoinsCount);
            uiLabelForCoins.text = CurrentShowCoinsCount.ToString("n0");
        }
        
    }
}
