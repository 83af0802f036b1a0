/*
 * Drives a dancer's Animator from the dance state held by a DanceControl, which is looked up once
 * in Awake. SetGirlDanceAnimation maps each state to a trigger name and stores that name as the
 * current animation. During the Dance state, Update replays that name from a saved offset whenever
 * layer 0 reaches the end of a pass. PlayMiss stores that offset before firing a Miss trigger.
 * After a short delay at start, dirt setters under _top are hidden and disabled.
 */
using UnityEngine;
using System.Collections;

public class DanceGirl : MonoBehaviour {

	public Animator _dancegirl;

    DanceControl _dancetontrol;

    public GameObject _top;

    float _current_normaltime = 0;

    string _current_ani_name = "DanceBegin";

    void Awake()
    {
        _dancetontrol = FindObjectOfType<DanceControl>();
    }

    // Use this for initialization
    void Start () {
        StartCoroutine(WaitMinoLife());
    }

    IEnumerator WaitMinoLife()
    {
        // The 0.2-second wait means only DirtSetters present under _top at that moment are hidden
        // and disabled.
        yield return new WaitForSeconds(0.2f);
        var old_dirt = _top.GetComponentsInChildren<DirtSetter>();
        for (int i = 0; i < old_dirt.Length; ++i)
        {
            old_dirt[i].SetDirtHide();
            old_dirt[i].enabled = false;
        }
    }

    // Update is called once per frame
    void Update () {
	    // Replays happen only while DanceControl reports the Dance state.
	    if(_dancetontrol.GetCurrentState() == DanceControl.DanceState.Dance)
        {
            if(IsAnimationPlaying())
                PlayCurrentAni();
        }
	}

    public bool IsAnimationPlaying()
    {
        if (_dancegirl != null)
        {
            // True once layer 0 has completed at least one full pass of its current state, and
            // false when no Animator is assigned.
            return _dancegirl.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1;
        }
        else
            return false;
    }

    public void SetGirlDanceAnimation(DanceControl.DanceState _currentstate)
    {
        switch(_currentstate)
        {
            case DanceControl.DanceState.DanceBegin:
                PlayBegin();
                
                break;
            case DanceControl.DanceState.DanceReady:
                PlayReady();
                
                break;
            case DanceControl.DanceState.Dance:
                PlayDance();

                break;
            case DanceControl.DanceState.DanceEndReady:
                PlayEndReady();
                
                break;
            case DanceControl.DanceState.DanceEnd:
                PlayEnd();
                
                break;
            default:
                break;
        }
    }

    void PlayCurrentAni()
    {
        // Plays the stored name on layer 0 from _current_normaltime, which stays 0 until PlayMiss
        // sets it.
        _dancegirl.Play(_current_ani_name,0, _current_normaltime);
    }

    void PlayBegin()
    {
        _current_ani_name = "DanceBegin";
        _dancegirl.SetTrigger(_current_ani_name);
    }
    void PlayReady()
    {
        _current_ani_name = "DanceReady";
       
        // The trigger name is read when the 1.5-second wait ends, so a state change in between
        // sends the newer name instead.
        StartCoroutine(WaitReady());
    }
    IEnumerator WaitReady()
    {
        yield return new WaitForSeconds(1.5f);
        _dancegirl.SetTrigger(_current_ani_name);
    }
    void PlayDance()
    {
        _current_ani_name = "Dance1";
        _dancegirl.SetTrigger(_current_ani_name);
    }
    void PlayEndReady()
    {
        // The trigger name stored here is also the state name that PlayCurrentAni later replays.
        _current_ani_name = "Win";
        _dancegirl.SetTrigger(_current_ani_name);
    }
    void PlayEnd()
    {
        _current_ani_name = "DanceEndReady";
        _dancegirl.SetTrigger(_current_ani_name);
    }
    public void PlayMiss()
    {
        AnimatorStateInfo _aniinfo = _dancegirl.GetCurrentAnimatorStateInfo(0);
        // Saves how far the clip had played so the replay resumes there. On looping clips this
        // counts past 1, so only the part of the current pass is kept: 1.4 resumes at 40%.
        _current_normaltime = _aniinfo.normalizedTime % 1;
        _dancegirl.SetTrigger("Miss");
    }
}
