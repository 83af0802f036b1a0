/*
 * Shows the sleeping pet in the right place. In the bedroom it plays the ZZForSleepScene
 * particles; elsewhere it plays ZZForOtherScene and moves the character out of view, except in
 * LivingRoom_Scene. Update polls DALPetInfo.IsSleeping every 50 frames and reacts only when the
 * value changes.
 */
using System.Collections;
using DAL;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SleepSceneModifier : MonoBehaviour {

public GameObject Charerater;

public bool IsBedRoomScene;

public bool IsSleeping;

public ParticleSystem ZZForSleepScene;
public ParticleSystem ZZForOtherScene;
// Use this for initialization
void Start () {
		if (Charerater == null) {
			// if GLAniController is exist in this scene.
			// So that when test the scene in this scene seperately, those codes can work
			Charerater = FindObjectOfType<GLAniController> ().gameObject;
		}
		if(ZZForSleepScene == null)
		{
				ZZForSleepScene=transform.Find ("ZZForSleepScene").GetComponent<ParticleSystem>();
		}
		if(ZZForOtherScene == null)
		{
				ZZForOtherScene=transform.Find ("ZZForOtherScene").GetComponent<ParticleSystem>();
		}
		IsSleeping = DALPetInfo.IsSleeping ();



	if(IsSleeping){
			if (!IsBedRoomScene) {
					print ("is sleeping , hide " + Charerater);
					if(SceneManager.GetActiveScene().name!="LivingRoom_Scene")
							Charerater.transform.position = new Vector3 (200, -5, 200);
					ZZForOtherScene.Play();
			} 
			else
			{
					ZZForSleepScene.Play();
			}
	}
}

// Update is called once per frame
void Update () {
    if (Time.frameCount % 50 != 0) {
        return;
    }
		if (IsSleeping == DALPetInfo.IsSleeping ()) {
				return;
		} 
		IsSleeping = DALPetInfo.IsSleeping ();
		if(IsBedRoomScene)
		{
				if(IsSleeping)
				{
						ZZForSleepScene.Play();
				}
				else
				{
						ZZForSleepScene.Stop();
						ZZForSleepScene.Clear();
						ZZForOtherScene.Stop();
						ZZForOtherScene.Clear();
				}
		}
		else
		{
				if(IsSleeping)
				{
						ZZForOtherScene.Play();
				}
				else
				{
						ZZForOtherScene.Stop();
						ZZForOtherScene.Clear();
						// Waking outside the bedroom stops the particles at once and, two seconds
						// later, moves the character back to the origin.
						StartCoroutine(WakeUpInOtherScene());
						ZZForSleepScene.Stop();
						ZZForSleepScene.Clear();
				}
		}
}

IEnumerator WakeUpInOtherScene()
{
		yield return new WaitForSeconds (2f);
		Charerater.transform.position=new Vector3 (0, 0, 0);
		yield return null;
}

}
