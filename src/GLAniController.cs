using DAL;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The pet's animations and voice: the plain actions (idle, move, sofa, sleep, awake) by the table
/// json/aniController, and the interactive ones that play a sound and go back to idle.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GLAniController : MonoBehaviour {

    /// <summary>
    /// Animator state name of each plain action, keyed "idle", "move", "sofa", "sleep" and "awake".
    /// </summary>
    static Dictionary<string, string> s_m_aniDict = new Dictionary<string, string>();
    static bool s_m_inited = false;

    Animator m_animator;
    /// <summary>
    /// Set while an interactive animation that does not loop is playing; Update then returns to idle
    /// once it has played through.
    /// </summary>
    bool m_backToIdle = false;

    static public void Init() {
        if (s_m_inited) {
            return;
        }
        s_m_inited = true;
        TextAsset content = Resources.Load<TextAsset>("json/aniController");
        s_m_aniDict = JsonMapper.ToObject<Dictionary<string, string>>(content.text);
    }

    /// <summary>
    /// The Animator on the pet's own object or on one of its children, found at first use.
    /// </summary>
    Animator Ani {
        get {
            if (m_animator == null) {
                m_animator = GetComponentInChildren<Animator>();
            }
            return m_animator;
        }
    }

	void Update () {
        if (m_backToIdle && Ani.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1) {
            MStartIdleAnimation();
        }
	}

    public void MStartIdleAnimation() {
        PlayAction("idle");
    }

    public void MMoveIdle() {
        PlayAction("move");
    }

    public void MSitSofaIdle() {
        PlayAction("sofa");
    }

    public void ToSleep() {
        PlayAction("sleep");
    }

    public void ToAwake() {
        PlayAction("awake");
    }

    /// <summary>
    /// Plays one of the animations at random with the sound of the same index; without loop the pet
    /// goes back to idle once that animation has played.
    /// </summary>
    public void MStartInteractiveAnimation(string[] animations, string[] sounds, bool loop) {
        int index = Random.Range(0, animations.Length);
        Ani.Play(animations[index], 0, 0f);
        m_backToIdle = !loop;

        AudioSource source = GetComponent<AudioSource>();
        source.clip = ResourceMgr.GetAudioById(sounds[index]);
        source.Play();
        print(name + ":GLAniController:Interactive " + animations[index] + " " + sounds[index]);
    }

    /// <summary>
    /// The animation already playing is left running, since GirlMove asks for the walk every frame.
    /// </summary>
    void PlayAction(string action) {
        m_backToIdle = false;
        string state = s_m_aniDict[action];
        if (Ani.GetCurrentAnimatorStateInfo(0).IsName(state)) {
            return;
        }
        Ani.Play(state);
    }
}
