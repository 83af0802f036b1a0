/*
 * Holds the game's event table, loaded from Model.MREvent records into a list and into a
 * dictionary keyed by EventStr. Every public static accessor calls Load first, so the first lookup
 * triggers the load, and ReLoad rebuilds both collections. The E_ helpers build a key made of the
 * event type, a colon and a value, then look it up. E_BuyItem and E_ActiveItem also push the found
 * event's status effects into DALPetStatus. TestData checks that every item, item type and status
 * id an event refers to exists.
 */
using System.Collections.Generic;

namespace DAL {
/// <summary>
/// Event DAL class.
/// 'Event' means what is happending now in game.
/// </summary>
public class DALEvent {
public const char CONJUNCTION_CHAR = ':';

/// <summary>
/// Lookup key made of the event type and its value joined by CONJUNCTION_CHAR, for example
/// E_UpLevel:3.
/// </summary>
public string EventStr = "E_Type:val";

public int GiveCoins = 0;

public int GiveDiamonds = 0;

public int AddExpAccelorator = 0;

public List<string> OpenItem = new List<string>();

public List<string> OpenItemType = new List<string>();

/// <summary>
/// Maps a status id to the amount passed to DALPetStatus.UpdateStatusByEffectDict when the event
/// fires through E_BuyItem or E_ActiveItem.
/// </summary>
public Dictionary<string, double> StatusEffectDict = new Dictionary<string, double>();

public DALEvent() {
}

/// <summary>
/// Define all event type.
/// </summary>
public static string[] EVENT_TYPES = new string[] {
    "E_UpLevel"
    
    , "E_UpGrade"
    
    , "E_BuyItem"
    , "E_ActiveItem"
    , "E_EatItem"
    
    , "E_Touch"
};

public override string ToString() {
    return EventStr + " " + GiveCoins + " " + GiveDiamonds + " " + AddExpAccelorator + " ";
}

//***************************** static data and methods 

static private bool s_m_isloaded = false; 

static Dictionary<string, DALEvent> s_m_all_dict = new Dictionary<string, DALEvent>();

static List<DALEvent> s_m_all_list = new List<DALEvent>();


public static void Load() {
    if (!s_m_isloaded) {
        ReLoad();
    }
}

public static void ReLoad() {
    s_m_isloaded = true;

    s_m_all_dict.Clear();
    s_m_all_list.Clear();

    List<Model.MREvent> mrList = Model.MREvent.GetList();
    foreach (Model.MREvent mrEvent in mrList) {
        DALEvent ev = new DALEvent();
        ev.EventStr = mrEvent.EventStr;
        ev.GiveCoins = mrEvent.GiveCoins;
        ev.GiveDiamonds = mrEvent.GiveDiamonds;
        ev.AddExpAccelorator = mrEvent.AddExpAccelorator;
        ev.OpenItem = mrEvent.OpenItem;
        ev.OpenItemType = mrEvent.OpenItemType;
        ev.StatusEffectDict = mrEvent.StatusEffectDict;

        s_m_all_list.Add(ev);
        // If two records share an EventStr, the dictionary keeps the later one and the list keeps
        // both.
        s_m_all_dict[ev.EventStr] = ev;
    }
}

public static DALEvent FindEvent(string eventStr) {
    Load();
    // An unknown key gives null rather than throwing, so each E_ helper returns null when no event
    // is defined for that value.
    if (s_m_all_dict.ContainsKey(eventStr)) {
        return s_m_all_dict[eventStr];
    }
    return null;
}

public static List<DALEvent> AllList() {
    Load();
    return s_m_all_list;
}

public static DALEvent E_UpLevel(int level) {
    Load();
    // For level 3 this builds the key E_UpLevel:3.
    string eventStr = "E_UpLevel" + CONJUNCTION_CHAR + level;
    return FindEvent(eventStr);
}

public static DALEvent E_UpGrade(string gradeId) {
    Load();
    string eventStr = "E_UpGrade" + CONJUNCTION_CHAR + gradeId;
    return FindEvent(eventStr);
}

public static DALEvent E_BuyItem(string itemId) {
    Load();
    string eventStr = "E_BuyItem" + CONJUNCTION_CHAR + itemId;
    DALEvent ev = FindEvent(eventStr);
    if (ev != null) {
        // Effects are applied only when an event exists for this item, so buying an item that has
        // no event changes no status.
        DALPetStatus.UpdateStatusByEffectDict(ev.StatusEffectDict);
    }
    return ev;
}

public static DALEvent E_ActiveItem(string itemId) {
    Load();
    string eventStr = "E_ActiveItem" + CONJUNCTION_CHAR + itemId;
    DALEvent ev = FindEvent(eventStr);
    if (ev != null) {
        DALPetStatus.UpdateStatusByEffectDict(ev.StatusEffectDict);
    }
    return ev;
}

public static DALEvent E_EatItem(string itemId) {
    Load();
    string eventStr = "E_EatItem" + CONJUNCTION_CHAR + itemId;
    return FindEvent(eventStr);
}

public static DALEvent E_Touch(string id) {
    Load();
    string eventStr = "E_Touch" + CONJUNCTION_CHAR + id;
    return FindEvent(eventStr);
}

/// <summary>
/// Checks every event and logs each missing reference instead of stopping at the first one, and
/// returns false if any reference was missing.
/// </summary>
public static bool TestData() {
    Load();

    bool result = true;
    
    foreach (DALEvent ev in s_m_all_list) {
        foreach (string opItemId in ev.OpenItem) {
            if (DALPetItem.GetObjById(opItemId) == null) {
                GLConsole.Log(ev.EventStr + " : Not found Item Id: " + opItemId);
                result = false;
            }
        }
        foreach (string opItemTypeId in ev.OpenItemType) {
            if (DALItemType.GetObjById(opItemTypeId) == null) {
                GLConsole.Log(ev.EventStr + " : Not found ItemType Id: " + opItemTypeId);
                result = false;
            }
        }
        foreach (string statusId in ev.StatusEffectDict.Keys) {
            if (DALPetStatus.GetObjById(statusId) == null) {
                GLConsole.Log(ev.EventStr + " : Not found Status Id : " + statusId);
                result = false;
            }
        }
    }

    return result;
}

}
}
