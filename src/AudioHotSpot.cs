/*
 * Plays a random named clip when the hotspot is activated, and tracks which hotspot currently owns
 * each GameObject name through a static name-to-component dictionary. Play registers the component
 * under its name and stops whatever was registered there before, so two hotspots with the same
 * name never play over each other. Update and OnDisable remove the entry once the source is silent
 * or disabled. IsAnyHotSpotPlaying reports whether any entry is still registered.
 */
using DAL;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Collider))]
public class AudioHotSpot : MonoBehaviour {
    public string[] AudioNames;
    public bool Immidiate = false;

    /// <summary>
    /// Keyed by GameObject name, not by instance. An entry is removed only by the instance it
    /// points to, so a newer hotspot that took over a name is never removed by an older one.
    /// </summary>
    static Dictionary<string, AudioHotSpot> s_m_dict = new Dictionary<string, AudioHotSpot>();

    void Awake()
    {

    }

	// Use this for initialization
	void Start () {
        // Makes the full-volume radius equal to the outer radius of the 3D source.
        GetComponent<AudioSource>().minDistance = GetComponent<AudioSource>().maxDistance;
    }
	
	// Update is called once per frame
	void Update () {
        if (GetComponent<AudioSource>().isPlaying) {
            return;
        }
        // Clears the registration once the clip has finished.
        if (s_m_dict.GetValueOrDefault(name) == this) s_m_dict.Remove(name);
    }

    void OnDisable() {
        if (s_m_dict.GetValueOrDefault(name) == this) s_m_dict.Remove(name);
    }

    void Click()
    {
        Play();
    }

    public void Play()
    {
        if (AudioNames == null || AudioNames.Length == 0) {
            return;
        }

        if (GetComponent<AudioSource>() == null) {
            gameObject.AddComponent<AudioSource>();
        }
        // When Immidiate is false, a click during playback is ignored. When it is true, the
        // current clip restarts with a new random pick.
        if (!Immidiate && GetComponent<AudioSource>().isPlaying) {
            return;
        }

        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
        // Length-1.
        string AudioName = AudioNames[UnityEngine.Random.Range(0, AudioNames.Length)];
        AudioClip clip = ResourceMgr.GetAudioById(AudioName);
        GetComponent<AudioSource>().clip = clip;
        if (GetComponent<AudioSource>().clip) {
            try
            {
                // The dictionary indexer throws when the name has no entry yet. The empty catch
                // lets the first play go ahead.
                s_m_dict[name].GetComponent<AudioSource>().Stop();
            }
            catch { }
            s_m_dict[name] = this;
            GetComponent<AudioSource>().Play();
        }
        print(name + ":AudioHotSpot:Play " + AudioName + " " + (clip == null ? "not found res" : (clip.ToString())));
    }

    public static bool IsAnyHotSpotPlaying() {
        return s_m_dict.Count != 0;
    }
}
