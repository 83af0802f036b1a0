/*
 * Opens a store page for another app when this object is tapped. Tap detection follows the same
 * pattern as the door opener: the first touch's start point is kept, and on release a move of at
 * most 25 pixels that is not over the UI camera counts as a tap. A tap then raycasts up to 50
 * units against the "GUI2D" layer. A hit on this GameObject maps the selected enum value to a
 * package id, and an Android view intent for the market URI is started through the Unity player
 * activity.
 */
using UnityEngine;

public class SceneChangeBox : MonoBehaviour {

    /// <summary>
    /// Each value is mapped to one package id in OpenGooglePlay.
    /// </summary>
    public enum Game_Url
    {
        PandaRun,
        ParrotPaopao,
        PandaPaopao,
		OldGirl,
		ParrotTalking
    }
    /// <summary>
    /// Set per instance in the inspector to choose which store page the tap opens.
    /// </summary>
    public Game_Url _current_url = Game_Url.OldGirl;
    Vector3 _begin_point = Vector3.zero;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.touchCount > 0)
        {
            // Only the first touch is followed; a multi-finger gesture acts on finger zero.
            Touch t = Input.GetTouch(0);

            switch (t.phase)
            {
                case TouchPhase.Began:
                    TouchBegin(t.position);
                    break;
                case TouchPhase.Moved:
                    TouchMove(t.position);
                    break;
                case TouchPhase.Ended:
                    TouchEnd(t.position);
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
        if (IsMouseOverUI)
        {
            return;
        }
        float XJuLi = Vector3.Distance(_begin_point, point);
        // Screen-pixel distance between touch start and end; a larger distance is treated as a
        // drag and ignored.
        if (XJuLi <= 25)
        {
            Ray ray = Camera.main.ScreenPointToRay(point);
            RaycastHit hitInfo;
            // A mask with only the "GUI2D" bit set limits the ray to that layer.
            LayerMask mask = 1 << LayerMask.NameToLayer("GUI2D");
            if (Physics.Raycast(ray, out hitInfo, 50, mask.value))
            {
                // All instances raycast on each tap, so only the one whose collider was hit opens
                // a page.
                if ((hitInfo.collider.gameObject == this.gameObject))
                {
                    OpenGooglePlay();

                }
            }
        }
    }

    bool IsMouseOverUI
    {
        get
        {
            Vector3 pos = Input.mousePosition;
            // Checks the current mouse position against UICamera. A hit on any UI collider counts
            // as over UI and stops the tap.
            GameObject go = UICamera.Raycast(pos) ? UICamera.lastHit.collider.gameObject : null;
            if (go != null)
            {
                return true;
            }
            return false;
        }

    }

    void OpenGooglePlay()
    {
		// Default package id, used when no branch below matches.
		string url = "com.example.store.app1";
        if (_current_url == Game_Url.OldGirl)
        {
			url = "com.example.store.app1";
        }
        else if (_current_url == Game_Url.PandaRun)
        {
			url = "com.example.store.app2";
        }
        else if (_current_url == Game_Url.ParrotPaopao)
        {
			url = "com.example.store.app3";
        }
        else if (_current_url == Game_Url.PandaPaopao)
        {
			url = "com.example.store.app4";
        }
		else if (_current_url == Game_Url.ParrotTalking)
        {
			url = "com.example.store.app5";
        }

        try
        {
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            // The market URI scheme with the package id as the "id" query parameter makes Android
            // open the store listing.
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + url);
            AndroidJavaClass intentObject = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", intentObject.GetStatic<string>("ACTION_VIEW"), uriObject);

            // Starts the intent from the current Unity player activity, reached through the Java
            // bridge.
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intent);
        }
        catch (System.Exception)
        {
            print("==========Error============");
        }
    }
}
