/*
 * Keeps the pet's statuses advancing with real time, including time spent outside the game. One
 * instance survives scene loads. Awake picks the starting time from the last quit time and caches
 * the sleep, hunger and happy status objects. Every 15 frames it recomputes the current alert
 * state and, once StatusCheckDurationSecond has passed, advances all statuses by the elapsed
 * minutes. On pause it saves and schedules a local notification for the next alert; on resume it
 * clears notifications and marks the game active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using DAL;
using I2.Loc;

/// <summary>
/// Status controller, this class manage all pet's status (happy, hunger, clean, sleep)
/// 1. Calcurate real time depends on last game quit time.
/// 2. Check each StatusCheckDurationSecond seconds.
/// 3. Calculate and save all status datas (Happy, Hunger, Clean, Sleep).
/// </summary>
public class StatusController : MonoBehaviour {

public enum EnumStatus{DEFAULT, WANTEAT, WANTSLEEP, NOTHAPPY };

private DateTime s_now;

public string dbgLastTime;
public string dbgCurrentTime;
public string dbgNextTime;
public string dbgSleep;

private DALPetStatus S_happy;
private DALPetStatus S_hunger;
private DALPetStatus S_clean;
private DALPetStatus S_sleep;

public EnumStatus _CurrentStatus;

private static StatusController s_singleton = null;

void Awake() {
	    if (s_singleton != null) {
		    // Only the component is destroyed, so a second instance's GameObject stays in the
		    // scene.
		    Destroy (this);
		    return;
	    }
	    
	    DontDestroyOnLoad(gameObject);
		s_singleton = this;
    enabled = true;
		DALPetInfo.Load ();
		DateTime dtNow = DateTime.Now;

		if (DALPetInfo.IsFirstTimePlay ()) {
				s_now = dtNow;
				print("StatusController: IsFirstTimePlay, s_now is now " + s_now);
		} else if (DALPetInfo.LastGameQuitTime > dtNow) {
		    s_now = dtNow;
				print("StatusController: LastGameQuitTime > now, s_now is now " + s_now);
		} else {
		    // Starting from the last quit time makes the first update count the time the game was
		    // closed. A quit time in the future falls back to now.
		    s_now = DALPetInfo.LastGameQuitTime;
				print("StatusController: s_now is LastGameQuitTime " + s_now);
		}
		if (S_sleep == null) {
		    S_sleep = DALPetStatus.GetStatusObj_Sleep();
		}
		if (S_hunger == null) {
		    S_hunger = DALPetStatus.GetStatusObj_Hunger();
		}
		if (S_happy == null) {
		    S_happy = DALPetStatus.GetStatusObj_Happy();
		}
}

public static StatusController GetSingleton() {
    return s_singleton;
}

void Start () {
}

void Update () {
    if (Time.frameCount % 15 != 0) {
        return;
    }
    CalculateCurrentStatus();
    UpdateAndSaveAllStatus(false);
}

void CalculateCurrentStatus() {
    if (!DALPetStatus.IsLoaded()) {
        return;
    }

    // Hunger comes first, then sleep (only while the pet is awake), then happiness; the first
    // status at its alert value wins.
    if (S_hunger.IsAlertValue()) {
        _CurrentStatus = EnumStatus.WANTEAT;
        return;
    }
    
    if (!DALPetInfo.IsSleeping()) {
        if (S_sleep.IsAlertValue()) {
            _CurrentStatus = EnumStatus.WANTSLEEP;
            return; 
        }
    }
    
    if (S_happy.IsAlertValue()) {
        _CurrentStatus = EnumStatus.NOTHAPPY;
        return;
    }
    _CurrentStatus = EnumStatus.DEFAULT;
}

void CaluateAndScheduleNotification() {
    print("SendNotifier");
    CalculateCurrentStatus();
    string notifyKey = null;
    int seconds = 1;
    if (_CurrentStatus == EnumStatus.WANTSLEEP) {
        notifyKey = "Wantsleep";
    } else if (_CurrentStatus == EnumStatus.WANTEAT) {
        notifyKey = "Wanteat";
    } else if (_CurrentStatus == EnumStatus.NOTHAPPY) {
        notifyKey = "Nothappy";
    } else {
        // With no alert active, the status closest to its alert is chosen. While the pet sleeps,
        // the sleep entry is set to 100000000 so it cannot be the minimum.
        float[] minutes2AlertValueArr = new float[3] {
            DALPetInfo.IsSleeping() ? 100000000 : S_sleep.CalMinutesToAlertValue(), 
            S_hunger.CalMinutesToAlertValue(), 
            S_happy.CalMinutesToAlertValue()
        };
        print("minutes2wantsleep:" + minutes2AlertValueArr[0] + " minutes2wanteat:" + minutes2AlertValueArr[1] + " minutes2nothappy:" + minutes2AlertValueArr[2]);
        int min2AlertValueIndex = 0;
        for (int i = 1; i < minutes2AlertValueArr.Length; ++i) {
            if (minutes2AlertValueArr[i] < minutes2AlertValueArr[min2AlertValueIndex]) {
                min2AlertValueIndex = i;
            }
        }
        print("min is " + min2AlertValueIndex + " v:" + minutes2AlertValueArr[min2AlertValueIndex]);
        switch (min2AlertValueIndex) {
        case 0:
            notifyKey = "Wantsleep";
            break;
        case 1:
            notifyKey = "Wanteat";
            break;
        case 2:
            notifyKey = "Nothappy";
            break;
        }
        // Minutes become seconds plus one, rounded up, so 12.5 minutes gives 751 seconds.
        seconds = Mathf.CeilToInt(minutes2AlertValueArr[min2AlertValueIndex] * 60.0f + 1.0f);
    }
    // A notification fires no sooner than ten minutes, and this floor also covers the 1-second
    // default used when an alert is already active.
    if (seconds < 600) {
        seconds = 600;
    }
    string petName = DALPetInfo.PetName;
    string message = LocalizationManager.GetTermTranslation(notifyKey);
    print (string.Format("notify {0} after {1} seconds, [{2}]", "<" + notifyKey + ">" + message, seconds, petName));
	if(message == null)
	{
		return;
	}

    // While upgrades run, each entry with a known item overwrites the message and the delay, so
    // the last one iterated is scheduled, without the ten-minute floor.
    if (ItemUpgradeController.UpgradingCount > 0) {
        ICollection<ItemUpgradeController.KV> upgradingList = ItemUpgradeController.CalALlUpdateingData();
        foreach (ItemUpgradeController.KV kv in upgradingList) {
            DALPetItem item = DALPetItem.GetObjById(kv.itemId);
            if (item == null) {
                continue;
            }
            message = item.GetItemName() + " " + LocalizationManager.GetTermTranslation("Upgraded");
            seconds = kv.seconds;
        }
    }
    AN_NotificationProxy.ScheduleLocalNotification(petName, message, seconds);
}

void ClearNotification() {
    print ("ClearNotifier");
    AN_NotificationProxy.HideAllNotifications();
}

void UpdateAndSaveAllStatus(bool immediate = false) {
    DateTime dtNow = DateTime.Now;
    // Seconds elapsed since the last update; 3600 seconds is passed on as 60 minutes.
    float s = (float)((dtNow - s_now).TotalSeconds);
    if (!immediate && s < DALPetInfo.StatusCheckDurationSecond) {
        return;
    }
    s_now = dtNow;
    DALPetStatus.UpdateStatusByMinutes (s / 60.0f, DALPetInfo.IsSleeping(), "S_sleep");

    bool isSleeping = DALPetInfo.IsSleeping ();
    // A full sleep value ends sleep on its own.
    if (S_sleep.IsFullValue()&&isSleeping) {
				DALPetInfo.SetSleeping (false);
    }
    CalculateCurrentStatus();
}

void OnApplicationPause(bool pauseStatus) {
    
    if (this != s_singleton) {
        return;
    }

    // Statuses are brought up to date before either path, so the saved state and the notification
    // delay use current values.
    UpdateAndSaveAllStatus(true);
    if (Debug.isDebugBuild) {
        print (DateTime.Now.ToString ("yyyy-MM-dd HH:mm:ss") + " OnApplicationPause " + pauseStatus);
    }
    if (!pauseStatus) {
        DALPetInfo.GameActive();
        ClearNotification();
        GLIptController iptController = FindObjectOfType<GLIptController>();
        if (iptController != null) {
            iptController.ResetCharaterAction();
        }
    } else {
        DALPetInfo.GameInactive();
        CaluateAndScheduleNotification();
    }
}

void OnApplicationQuit() {
if (this != s_singleton) {
        return;
    }
		UpdateAndSaveAllStatus (true);
}

}
