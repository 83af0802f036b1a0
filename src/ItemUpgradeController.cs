using DAL;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Counts down the upgrade of an item from its Start, by the item's UpgradeSeconds; the upgrade is
/// done at zero.
/// </summary>
public class ItemUpgradeController : MonoBehaviour {

    /// <summary>
    /// An upgrade still counting: the item and its seconds left, rounded up.
    /// </summary>
    public class KV
    {
        public string itemId;
        public int seconds;
    }

    public string ItemId;

    float m_secondsLeft;

    /// <summary>
    /// The upgrades counting now, in the order they started.
    /// </summary>
    static List<ItemUpgradeController> s_m_upgradingList = new List<ItemUpgradeController>();

    public static int UpgradingCount {
        get { return s_m_upgradingList.Count; }
    }

	void Start () {
        m_secondsLeft = DALPetItem.GetObjById(ItemId).UpgradeSeconds;
        s_m_upgradingList.Add(this);
	}
	
	void Update () {
        if (!s_m_upgradingList.Contains(this)) {
            return;
        }
        m_secondsLeft -= Time.deltaTime;
        if (m_secondsLeft <= 0) {
            s_m_upgradingList.Remove(this);
        }
	}

    void OnDestroy () {
        s_m_upgradingList.Remove(this);
    }

    public static ICollection<KV> CalALlUpdateingData() {
        List<KV> list = new List<KV>();
        foreach (ItemUpgradeController upgrading in s_m_upgradingList) {
            list.Add(new KV { itemId = upgrading.ItemId, seconds = Mathf.CeilToInt(upgrading.m_secondsLeft) });
        }
        return list;
    }
}
