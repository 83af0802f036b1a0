/*
 * Runs one-time global start-up and keeps its GameObject alive across scene loads. The first
 * instance's Awake runs Init, which starts several subsystems, loads the DAL tables and resources,
 * and then calls GameStart. Later instances remove their component. While running, it keeps the
 * screen awake and quits on Escape in the listed room scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitController : MonoBehaviour {
    static bool s_inited = false;

    public InitController() {
	}

    static InitController s_singleton = null;

	// Use this for initialization
    void Awake () {
        // The static flag outlives scene loads, so a copy of this object in a reloaded scene
        // removes only its component.
        if (s_inited) {
            Destroy(this);
            return;
        }

		DontDestroyOnLoad(gameObject);

        s_singleton = this;
        this.enabled = true;

        Init();
    }

    static void Init() {
        
        if (s_inited) {
            return;
        }
        s_inited = true;

        TouchSpot.Init();
        GLAniController.Init();
        SceneChangerBehaviourScript.Init();

        //DAL begin
        DAL.DALPetInfo.Load();
        DAL.DALPetExp.Load();
        DAL.DALPetStatus.Load();
        DAL.DALPetItem.Load();
        DAL.DALItemType.Load();
        DAL.DALEvent.Load();
        //DAL end
        DAL.ResourceMgr.Load();
        // Runs only after all DAL tables and resources are loaded, and GameStart comes last.
        DAL.DALEvent.TestData();

        DAL.DALPetInfo.GameStart();
    }

    /// <summary>
    /// Returns null until the first instance has run Awake.
    /// </summary>
    public static InitController GetSingleton() {
		return s_singleton;
	}

	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKey (KeyCode.Escape)) {
           
            // Escape is acted on only in these room scenes. It shuts down ads and calls GameQuit
            // before the application exits.
            if ((SceneManager.GetActiveScene().name == "LivingRoom_Scene" ||
               SceneManager.GetActiveScene().name == "DiningRoom_Scene" ||
               SceneManager.GetActiveScene().name == "BedRoom_Scene" ||
               SceneManager.GetActiveScene().name == "MakeUpRoom_Scene" ||
               SceneManager.GetActiveScene().name == "CloakRoom_Scene"))
            {
                // ads
                if (AdsControl.instace)
                {
                    AdsControl.instace.OnDestroy();
                }

                DAL.DALPetInfo.GameQuit();
				Application.Quit ();
			}
		}
	}



	void OnDestoy() {
		if (this != s_singleton) {
			return;
		}
	}
}
