/*
 * Loads the saved scene, or LivingRoom_Scene when none is saved, in the background while filling a
 * progress bar. An interstitial ad is requested at the same time and shown once it loads. The bar
 * moves by 0.01 per frame toward the load progress. Activation is held back until the bar reaches
 * 1, so the scene switches only after the bar is full.
 */
using UnityEngine;
using System.Collections;
using DAL;
using UnityEngine.SceneManagement;

public class LoadingGameScene : MonoBehaviour
{
    public string DefaultSceneName = "LivingRoom_Scene";
    public int fps = 1;

    private string WillLoadSceneName;

    public UISlider mLoadingProgressBar;
    private AsyncOperation async;
    private AsyncOperation op;

    void Awake()
    {
        if (!GoogleMobileAd.IsInited)
        {
            GoogleMobileAd.Init();
        }
    }
    void Start()
    {
        if (string.IsNullOrEmpty(DALPetInfo.GetCurrentSence()))
        {
            WillLoadSceneName = DefaultSceneName;
        }
        else
        {
            WillLoadSceneName = DALPetInfo.GetCurrentSence();
        }

        StartCoroutine(StartLoading(WillLoadSceneName));

        GoogleMobileAd.StartInterstitialAd();
        GoogleMobileAd.LoadInterstitialAd();
        // The handler removes itself before showing the ad, so the ad is shown once. OnDestroy
        // also removes it, so a destroyed loader is never called.
        GoogleMobileAd.OnInterstitialLoaded += HandleOnInterstitialLoaded;
    }

    private void HandleOnInterstitialLoaded()
    {
        GoogleMobileAd.OnInterstitialLoaded -= HandleOnInterstitialLoaded;
        GoogleMobileAd.ShowInterstitialAd();
    }

    void OnDestroy()
    {
        GoogleMobileAd.OnInterstitialLoaded -= HandleOnInterstitialLoaded;
    }

    IEnumerator StartLoading(string scene)
    {
        op = SceneManager.LoadSceneAsync(scene);
        
        float displayProgress = 0.0f, toProgress = 0.0f;
        // With activation off, Unity stops progress at 0.9 until activation is allowed, which is
        // why the first loop ends at 0.9.
        op.allowSceneActivation = false;
        while (op.progress < 0.9f)
        {            
            toProgress = op.progress;
            while (displayProgress < toProgress)
            {
                displayProgress += 0.01f;
                SetLoadingPercentage(displayProgress);
                yield return new  WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }

        // The remaining stretch is animated at the same 0.01 per frame. For example, going from
        // 0.9 to 1 takes about 10 frames, and a full load takes about 100.
        toProgress = 1f;
        while(displayProgress < toProgress)
        {
            displayProgress += 0.01f; ;       
            SetLoadingPercentage(displayProgress);
            yield return new WaitForEndOfFrame();
        }

        op.allowSceneActivation = true;
    }

    void SetLoadingPercentage(float displayProgress)
    {
        mLoadingProgressBar.value = displayProgress;
    }
}
