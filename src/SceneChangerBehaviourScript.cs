/*
 * Attached to clickable objects, it changes scenes by hotspot name, by scene name, or back through
 * a short shared history. The click handlers may count and show an interstitial ad, then call
 * Click, which uses the inspector flags to choose Back, a hotspot jump, a logged jump or an
 * unlogged jump. Hotspot names map to scene names read once by Init from the
 * json/sceneChanger_hotSpot text resource. Update watches the first touch; a short tap that
 * raycasts onto this object either clicks it or hands the scene name to GirlMove.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using LitJson;

public class SceneChangerBehaviourScript : MonoBehaviour {

public bool _IsBack;				   // Can we use back on this object
public string _HotSpotName = "hs_init";
public string _SceneName = "scene_init";
public bool _IsHotSpot = true;
public bool _IsLogHistroy = true;
public bool _NotChangeSameScene = true;

public static string Last_Scene_Name = string.Empty;

//*************************** static data and methods
static private int s_max_scene_length = 5;
/// <summary>
/// Scenes to return to, oldest first. GotoScene appends to the end, Back removes from the end, and
/// the list holds at most s_max_scene_length entries; with 5 already stored, the oldest is dropped
/// first.
/// </summary>
static private List<string> s_sceneHistoryList = new List<string>();
static private Dictionary<string, string> s_hotspotSceneDict = new Dictionary<string, string>{{"hot1", "scene1"}, {"hot2", "scene2"}};
static private bool s_inited = false;
private Vector3 _begin_point = Vector3.zero;

public string CurrentScenePage = string.Empty;

public void ClickMethod() {
    if (Debug.isDebugBuild) {
        print ("SceneChanger ClickMethod ...");
    }
    if(CurrentScenePage != string.Empty)
    {
        DAL.DALPetInfo.CurrentPage = CurrentScenePage;
    }
	ShowAds ();
	Click ();
}

public void ClickMainSceneMethod() {
    if (Debug.isDebugBuild) {
        print ("SceneChanger ClickMethod ...");
    }
    ShowAds ();
    Click ();
}

void ShowAds()
{
		// Ads are tried only once the click count reaches three times the current maximum; with
		// interstitial_max_count at 2, that is 6 clicks.
		if(Commondata.interstitial_count>=Commondata.interstitial_max_count*3)
		{
				// Random.Range with integer bounds returns 0 or 1, so each provider is tried first
				// about half the time.
				if(UnityEngine.Random.Range(0,2)==0)
				{
						if(UnityEngine.Advertisements.Advertisement.IsReady ("defaultZone"))
						{
								UnityEngine.Advertisements.Advertisement.Show ("defaultZone");
								// The count is reset to 0 and the maximum is raised, so after the
								// increment below the count is 1. The next ad then needs a higher
								// threshold, such as 9 clicks once the maximum is 3.
								Commondata.interstitial_count=0;
								Commondata.interstitial_max_count++;
						}
						else if(GoogleMobileAd.IsInterstitialReady)
						{
								GoogleMobileAd.ShowInterstitialAd ();
								Commondata.interstitial_count=0;
								Commondata.interstitial_max_count++;
						}
				}
				else if(GoogleMobileAd.IsInterstitialReady)
				{
						GoogleMobileAd.ShowInterstitialAd ();
						Commondata.interstitial_count=0;
						Commondata.interstitial_max_count++;
				}
				else if(UnityEngine.Advertisements.Advertisement.IsReady ("defaultZone"))
				{
						UnityEngine.Advertisements.Advertisement.Show ("defaultZone");
						Commondata.interstitial_count=0;
						Commondata.interstitial_max_count++;
				}
		}
		// Counted on every call, so if no provider is ready, a later click tries again.
		Commondata.interstitial_count++;
}

public void FinshWatchVedio(ShowResult result)
{
		switch (result)
		{
		// Only a fully watched ad goes on with the scene change; a skipped or failed ad leaves the
		// player on this scene.
		case ShowResult.Finished:
				Debug.Log ("The ad was successfully shown.");
				Click ();
				break;
		case ShowResult.Skipped:
				Debug.Log ("The ad was skipped before reaching the end.");
				break;
		case ShowResult.Failed:
				Debug.LogError ("The ad failed to be shown.");
				break;
		}
}

public void ClickDanceMethed() {
    if (Debug.isDebugBuild) {
        print ("SceneChanger ClickMethod ...");
    }
    Click ();
}

public void ARBackMethod() {
    if (Debug.isDebugBuild) {
        print ("AR SceneChanger ClickMethod ...");
    }
    ShowAds();
    Click ();
}

public void DanceBackMethod() {
    if (Debug.isDebugBuild) {
        print ("Dance SceneChanger ClickMethod ...");
    }
    ShowAds();
    Click ();
}

public void BackClickMethod() {
    Last_Scene_Name = SceneManager.GetActiveScene().name;
    if (Debug.isDebugBuild) {
        print ("SceneChanger BackClickMethod ...");
    }
    ShowAds();
    Back();
}

public bool Click()
{
		Last_Scene_Name = SceneManager.GetActiveScene().name;
    if (Debug.isDebugBuild) {
        print ("SceneChanger Click ...");
    }
    // The flags are checked in order: _IsBack wins over _IsHotSpot, and _IsLogHistroy only decides
    // between the two plain scene jumps.
    if (_IsBack) {
	    return Back();
    }
    if (_IsHotSpot) {
	    return GotoByHotSpotName(_HotSpotName, _NotChangeSameScene);
    }
    
    if (_IsLogHistroy) {
	    return GotoScene(_SceneName, _NotChangeSameScene);
    }

    return GotoSceneWithoutHistory(_SceneName, _NotChangeSameScene);
}

void Start()
{
		Init ();
		InitInterstital ();
}

void InitInterstital()
{
		if (!GoogleMobileAd.IsInterstitialReady) 
		{
				GoogleMobileAd.LoadInterstitialAd ();
		}
}

static public void Init() {
    if (s_inited) {
	    return;
    }
    ReInit();
}

static public void ReInit() {
    s_inited = true;
    TextAsset content = Resources.Load<TextAsset>("json/sceneChanger_hotSpot");
    // The whole JSON object is read as pairs of hotspot name and scene name, replacing the
    // built-in table.
    s_hotspotSceneDict = JsonMapper.ToObject<Dictionary<string, string>>(content.text);
}

static public string GetSceneNameByHotSpotName(string hotSpotName) {
    Init();
    if (s_hotspotSceneDict.ContainsKey(hotSpotName)) {
        return s_hotspotSceneDict[hotSpotName];
    }
    return string.Empty;
}

static public bool GotoSceneWithoutHistory(string sceneName, bool notChangeSameScene) {
    Init();
    Debug.Log("sceneName: " + sceneName);
    if (notChangeSameScene) {
        // Returns false without loading when the target is already active and notChangeSameScene
        // is set, which also keeps GotoScene from logging history.
        if (SceneManager.GetActiveScene().name == sceneName) {
            return false;
        }
    }
    SceneManager.LoadScene(sceneName);
    return true;
}

static public bool GotoScene(string sceneName, bool notChangeSameScene) {
    
    if (!GotoSceneWithoutHistory(sceneName, notChangeSameScene)) {
        return false;
    }
    int curSceneHistorySize = s_sceneHistoryList.Count;
    if (curSceneHistorySize >= s_max_scene_length) {
        s_sceneHistoryList.RemoveAt(0);
    }
    // LoadScene takes effect on the next frame, so the active scene here is still the one being
    // left, and that is the scene Back later returns to.
    s_sceneHistoryList.Add(SceneManager.GetActiveScene().name);
    return true;
}


static public bool GotoByHotSpotName(string hotSpotName, bool notChangeSameScene) {
    Init();
    if (!s_hotspotSceneDict.ContainsKey(hotSpotName)) {
        return false;
    }
    string sceneName = s_hotspotSceneDict[hotSpotName];
    if (string.IsNullOrEmpty(sceneName)) {
        return false;
    }
    return GotoScene(sceneName, notChangeSameScene);
}

static public bool IsSceneHistroyEmpty() {
    return s_sceneHistoryList.Count == 0;
}

static public bool Back() {
    Init();
    if (IsSceneHistroyEmpty()) {
        return false;
    }
    int curSceneHistorySize = s_sceneHistoryList.Count;
    string sceneName = s_sceneHistoryList[curSceneHistorySize - 1];
    s_sceneHistoryList.RemoveAt(curSceneHistorySize - 1);
    // History is not written on the way back, so repeated Back calls walk down the list until it
    // is empty.
    return GotoSceneWithoutHistory(sceneName, false);
}

static public void DbgPrintHistory() {
    print("***** sceneChange history List *****");
    foreach (string item in s_sceneHistoryList) {
        print(item);
    }
}

void Update(){
		if(Input.touchCount > 0) {
				Touch touch = Input.GetTouch(0);
				switch(touch.phase) {
				case TouchPhase.Began:
						TouchBegin (touch.position);
						break;
				case TouchPhase.Moved:
						TouchMove (touch.position);
						break;
				case TouchPhase.Ended:
						TouchEnd (touch.position);
						break;
				}
		}
}

void TouchBegin(Vector3 pos)
{
		_begin_point = pos;
}

void TouchMove(Vector3 point)
{

}

void TouchEnd(Vector3 point)
{
    if (IsMouseOverUI) {
        return;
    }
		float dis = Vector3.Distance (_begin_point, point);
		// A touch that moved at most 25 pixels counts as a tap; longer moves are treated as drags
		// and ignored.
		if (dis <= 25) {
				Ray ray = Camera.main.ScreenPointToRay (point);
				RaycastHit hitInfo;

				// Raycasts up to 50 units against the GUI2D layer and reacts only if the hit
				// collider belongs to this object.
				LayerMask test = 1 <<LayerMask.NameToLayer("GUI2D");
				if (Physics.Raycast (ray, out hitInfo,
				                    50f, test.value) && 
				    hitInfo.collider.gameObject == gameObject) {
						Click();
				}
            
				// A tap that hits this object on the OPenScene layer stores CurrentScenePage, then
				// has GirlMove take the girl to _SceneName instead of loading the scene here.
				LayerMask openScene = 1 <<LayerMask.NameToLayer("OPenScene");
				if (Physics.Raycast (ray, out hitInfo,
				                    50f, openScene.value) && 
				    hitInfo.collider.gameObject == gameObject) {
						if (CurrentScenePage != string.Empty) {
                DAL.DALPetInfo.CurrentPage = CurrentScenePage;
            }
            ToOtherScene ();
						
				}
		}
}

void ToOtherScene()
{
		if (GirlMove.instance != null) {
				GirlMove.instance.SetGirlToOtherScene(_SceneName);
		}
}

/// <summary>
/// True whenever UICamera.Raycast at the mouse position hits a collider, so taps over UI do not
/// reach the scene objects.
/// </summary>
public static bool IsMouseOverUI {
get {
        Vector3 pos = Input.mousePosition;
        GameObject går = UICamera.Raycast(pos) ? UICamera.lastHit.collider.gameObject : null;
        if (går != null) 
        {
            return true;
        }
        return false;
}
}
}
