/*
 * Runs an on-screen debug console that keeps one persistent instance and maps typed command names
 * to handler delegates. Start claims the static singleton and fills the command table. Each frame,
 * OnGUI draws a text field and a run button. Pressing run sends the text to processCmd, which
 * splits it into a command and an operand, looks up the handler and shows its returned string as
 * the log label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Test_DAL : MonoBehaviour {
    private Dictionary<string, DelgateCMD> m_scDict;
    private string m_lastLog = string.Empty;
    private string m_lastCmd = "M";

    /// <summary>
    /// Every handler takes the command name and the rest of the line and returns the text to
    /// display.
    /// </summary>
    private delegate string DelgateCMD(string cmd, string operand);

    private static Test_DAL s_singleton = null;
    public static Test_DAL GetSingleton() { return s_singleton; }

    /// <summary>
    /// Lists the singleton's registered command names. The empty-string key prints as just a
    /// separating space.
    /// </summary>
    public string T_help(string cmd, string operand) {
        string allCmds = "<" + cmd + "> [" + operand + "]\n";
        foreach (string str in GetSingleton().m_scDict.Keys)
            allCmds += str + " ";
        return allCmds;
    }

    void Start() {
        // A later instance removes only this component and keeps its GameObject, so the first
        // instance stays the one that handles commands.
        if (s_singleton != null) {
            Destroy(this);
            return;
        }
        // Keeps the console alive across scene loads, which the LoadLevel command can trigger.
        DontDestroyOnLoad(gameObject);
        s_singleton = this;
        enabled = true;
        this.name = "_Singleton_" + this.GetType().Name + "_Inited";
        InitDict();
    }

    void InitDict() {
        if (s_singleton == null)
            s_singleton = this;
        // Dictionary.Add throws on duplicate keys, so an existing table is cleared before it is
        // refilled.
        if (m_scDict == null)
            m_scDict = new Dictionary<string, DelgateCMD>();
        else
            m_scDict.Clear();
        // Mapping the empty string to help means running a blank line lists the commands.
        m_scDict.Add(string.Empty, T_help);
        m_scDict.Add("list", T_help);
        m_scDict.Add("?", T_help);
        m_scDict.Add("help", T_help);

        m_scDict.Add("M", DelegateCMDProcessor.M);
        m_scDict.Add("ex", DelegateCMDProcessor.ex);
        m_scDict.Add("Pet", DelegateCMDProcessor.Pet);
        m_scDict.Add("ListItem", DelegateCMDProcessor.ListItem);
        m_scDict.Add("BuyItem", DelegateCMDProcessor.BuyItem);
        m_scDict.Add("EatItem", DelegateCMDProcessor.EatItem);
        m_scDict.Add("ActiveItem", DelegateCMDProcessor.ActiveItem);
        m_scDict.Add("DASM", DelegateCMDProcessor.DASM);
        m_scDict.Add("USED", DelegateCMDProcessor.USED);
        m_scDict.Add("LoadLevel", DelegateCMDProcessor.LoadLevel);
    }

    void OnGUI () {
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
        GUILayout.BeginHorizontal();

        m_lastCmd = GUILayout.TextField(m_lastCmd);
        if (GUILayout.Button("run", GUILayout.Width(100))) {
            m_lastLog = processCmd(m_lastCmd);
        }
        GUILayout.EndHorizontal();

        GUILayout.Label(m_lastLog);
        GUILayout.EndArea();
    }

    string processCmd(string allCmd) {
        // The split position is the first space in m_lastCmd, which OnGUI passes in as allCmd. For
        // example, "BuyItem 3 5" gives cmd "BuyItem" and operand "3 5".
        int i = m_lastCmd.IndexOf(' ');
        string cmd = string.Empty;
        string operand = string.Empty;
        if (i == -1) {
            cmd = allCmd;
        } else {
            cmd = allCmd.Substring(0, i);
            operand = allCmd.Substring(i + 1);
        }

        if (m_scDict == null) {
            InitDict();
            // The retry recurses only once, since the table is no longer null.
            return processCmd(allCmd);
        }

        // Lookup uses the default ordinal comparer, so "buyitem" does not match "BuyItem".
        if (!m_scDict.ContainsKey(cmd))
            return "!not found cmd '" + cmd + "'";
        return (m_scDict[cmd])(cmd, operand);
    }
}
