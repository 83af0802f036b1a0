using DAL;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// A spot on the pet ("head", "body") that reacts to a tap: fires its E_Touch event and plays the
/// animations and sounds the table json/touchSpot gives its object's name.
/// </summary>
[RequireComponent(typeof(Collider))]
public class TouchSpot : MonoBehaviour {

    [System.Serializable]
    public class Spot
    {
        public string[] animations;
        /// <summary>
        /// One sound id per animation, by the same index.
        /// </summary>
        public string[] sounds;
    }

    /// <summary>
    /// Keyed by the spot's GameObject name.
    /// </summary>
    static Dictionary<string, Spot> s_m_spotDict = new Dictionary<string, Spot>();
    static bool s_m_inited = false;

    static public void Init() {
        if (s_m_inited) {
            return;
        }
        s_m_inited = true;
        TextAsset content = Resources.Load<TextAsset>("json/touchSpot");
        s_m_spotDict = JsonMapper.ToObject<Dictionary<string, Spot>>(content.text);
    }

    public void Click() {
        DALEvent ev = DALEvent.E_Touch(name);
        if (ev != null) {
            DALPetStatus.UpdateStatusByEffectDict(ev.StatusEffectDict);
        }
        Spot spot = s_m_spotDict[name];
        FindObjectOfType<GLAniController>().MStartInteractiveAnimation(spot.animations, spot.sounds, false);
    }
}
