/*
 * Keeps the bedroom light, the lights object and the background clip in step with the pet's sleep
 * state, and switches that state when clicked. Start applies the visuals for the current state.
 * ToSleep and ToAwake change the audio and lighting first and then update the stored state and the
 * pet animation.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class LightHotSpot : MonoBehaviour {
	public GameObject Lights;
	public bool _IsLightOn;
	public bool _IsSleepAssociate = true;
	public AudioClip sleep1;
	public AudioClip Sleep2;
	public AudioSource _source;
	public  Light _light;

	void Start() {
		if (Lights == null) {
			// Found by root path only when no object is assigned in the inspector.
			Lights = GameObject.Find ("/LightsBedRoom");
			_IsLightOn = Lights.activeSelf;
		}

		if (DAL.DALPetInfo.IsSleeping ()) {
			_source.clip = Sleep2;
			_source.Play ();
			_light.intensity = 0.5f;
			Lights.SetActive (true);
		} else {
			_source.clip = sleep1;
			_source.Play ();
			_light.intensity = 0.94f;
			Lights.SetActive (false);
		}
	}

	public void Click() {
		ToggleLights ();
	}

	public void ToggleLights() {
		// When _IsSleepAssociate is false, a click changes nothing and only logs.
		if (_IsSleepAssociate) {
			if (DAL.DALPetInfo.IsSleeping ()) {
				ToAwake ();
			} else {
				ToSleep ();
			}
		}

		print (name + ":LightHotSpot LightsOn:" + _IsLightOn + ", Sleep:" + DAL.DALPetInfo.IsSleeping ());
	}

	public void ToSleep() {
		_source.clip = Sleep2;
		_source.Play ();
		_light.intensity = 0.5f;
		Lights.SetActive (true);

		// When the sleep status is almost full, the lights and audio still change, but the pet is
		// not put to sleep.
		if (DAL.DALPetStatus.GetStatusObj_Sleep().IsAlmostFull()) {
			return;
		}

		if (!DAL.DALPetInfo.IsSleeping()) {
			DAL.DALPetInfo.SetSleeping(true);
		}

		FindObjectOfType<GLAniController> ().ToSleep ();
	}

	public void ToAwake() {
		_source.clip = sleep1;
		_source.Play ();
		_light.intensity = 0.94f;
		Lights.SetActive (false);

		// Returns early so that SetSleeping(false) and the awake animation run only for a pet that
		// is asleep.
		if (!DAL.DALPetInfo.IsSleeping()) {
			return;
		}
		DAL.DALPetInfo.SetSleeping(false);
		
		FindObjectOfType<GLAniController> ().ToAwake ();
	}
}
