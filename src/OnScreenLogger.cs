/*
 * Captures every Unity log message by subscribing to Application.logMessageReceived, and can draw
 * recent messages on screen. The first instance persists across scenes and becomes the singleton;
 * later ones remove their component. Errors and exceptions are counted and sent with their stack
 * trace to GLConsole whatever the on-screen toggle says. When the toggle is on, timestamped lines
 * go into a bounded buffer that OnGUI draws.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnScreenLogger : MonoBehaviour {
    public int loggedCount;
    public int onScreenLogged;
    public bool UseOnScreenLog = true; 
    /// <summary>
    /// Upper bound on buffered lines; the oldest lines are dropped beyond it.
    /// </summary>
    public int ONSCREENSHOWMAX = 20;
    public List<string> m_onScreenLogs = new List<string>();

	public OnScreenLogger() {
	}

    static OnScreenLogger s_singleton = null;

    // Use this for initialization
    void Awake () {
        if (s_singleton != null) {
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(gameObject);

        Application.logMessageReceived += HandleLog;
        s_singleton = this;
        this.enabled = true;
    }

    public static OnScreenLogger GetSingleton() {
        return s_singleton;
    }

    /// <summary>
    /// These static toggles do nothing until a first instance has run Awake.
    /// </summary>
    public static void StartLog() {
        if (s_singleton != null) {
            s_singleton.UseOnScreenLog = true;
        }
    }

    public static void StopLog() {
        if (s_singleton != null) {
            s_singleton.UseOnScreenLog = false;
        }
    }

    public static void ToggleLog() {
        if (s_singleton != null) {
            s_singleton.UseOnScreenLog = !s_singleton.UseOnScreenLog;
        }
    }
	
	void Start () {
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
        {
            loggedCount++;
            GLConsole.Log(logString + "\n" + stackTrace);
        }

        if (UseOnScreenLog)
        {
            onScreenLogged++;
            m_onScreenLogs.Add(Time.time + " : " + logString );
            if (m_onScreenLogs.Count > ONSCREENSHOWMAX)
            {
                // Trims from the front, so the newest lines are kept. With a cap of 20 and 21
                // lines, one line is removed.
                m_onScreenLogs.RemoveRange(0, m_onScreenLogs.Count - ONSCREENSHOWMAX);
            }
        }
    }

    void OnGUI()
    {
        if (UseOnScreenLog)
        {
            // Sets the label colour on the active GUI skin itself, not on a copy.
            GUI.skin.label.normal.textColor = new Color(0f, 0.5f, 0f);
            foreach (string log in m_onScreenLogs )
            {
                GUILayout.Label(log);
            }
        }
    }
}
