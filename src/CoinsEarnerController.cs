/*
 * Turns rises in pet status values into coins. Once per second, each status's current value is
 * compared with a stored baseline, and coins are added according to per-status rules loaded once
 * from a JSON resource. The first controller found becomes the static singleton and takes the
 * baseline; any other controller removes itself. Static methods read, add to or drain the
 * accumulated coins through that singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinsEarnerController : MonoBehaviour {

    [System.Serializable]
    public class Rule
    {
        public int ValueIncreased;
        public int GivenCoins;
    }

    static CoinsEarnerController s_m_singleton;
    public float NextRefreshTime;
    public float[] LastStatusValues;
    public int CoinsEarned;
    /// <summary>
    /// Outer index matches the position of a status in DALPetStatus.AllList(). Each inner array is
    /// walked in order.
    /// </summary>
    static Rule[][] s_rules;
    static bool s_m_isloaded;

	public CoinsEarnerController() {
	}

    // Per controller: each room's controller takes its own baseline once, when it becomes the singleton.
    private bool s_m_inited = false;
    static CoinsEarnerController singleton {
        get {
            if (s_m_singleton == null) {
                s_m_singleton = GameObject.FindObjectOfType<CoinsEarnerController>();
                // Init calls this getter again. At that point s_m_singleton is already set, so it
                // returns at once instead of recursing.
                s_m_singleton.Init();
            }

            return s_m_singleton;
        }
    }

    void Init() {
        // A duplicate controller destroys only this component, not its GameObject.
        if (singleton != this) {
            Destroy(this);
            return;
        }

        if (s_m_inited) {
            return;
        }

        s_m_inited = true;

        LoadRules();

        List<DAL.DALPetStatus> _petStatuses = DAL.DALPetStatus.AllList();

        // The baseline is taken again whenever its length no longer matches the number of
        // statuses. This also keeps the index k in RefreshCoins in range.
        if (LastStatusValues == null || LastStatusValues.Length != _petStatuses.Count) {
            LastStatusValues = new float[_petStatuses.Count];
            for (int i = 0; i < _petStatuses.Count; i ++) {
                LastStatusValues [i] = _petStatuses [i].GetValue ();
            }
        }
    }

	void Start () {
        Init();
	}

	void Update () {

        if (Time.time < NextRefreshTime) {
            return;
        }
        // Limits refreshes to one per second of game time.
        NextRefreshTime = Time.time + 1;


        RefreshCoins();
	}


    void RefreshCoins() {

        List<DAL.DALPetStatus> _petStatuses = DAL.DALPetStatus.AllList();

        for (int k = 0; k < _petStatuses.Count; k ++) {
            float ToValue = _petStatuses[k].GetValue();
            float incd = ToValue - LastStatusValues [k];
            bool bToRefresLast = false;
            // Every rule whose threshold is met adds its coins, and the loop stops at the first
            // threshold not met, so rules must be in ascending ValueIncreased order. For example,
            // with rules {5,1} and {10,2}, a rise of 12 gives 3 coins. A rise of 3 gives nothing
            // and keeps the old baseline, so small rises add up over later ticks.
            if (incd > 0) {
                foreach(Rule rit in s_rules[k]) {
                    if (rit.ValueIncreased <= incd) {
                        CoinsEarned += rit.GivenCoins;
                        bToRefresLast = true;
                    } else {
                        break;
                    }
                }
            } else {
                // A fall or no change moves the baseline down to the current value.
                bToRefresLast = true;
            }

            if (bToRefresLast) {
                LastStatusValues [k] = _petStatuses[k].GetValue ();
            }
        }

    }

    #region singleton operation
    static void LoadRules() {
        if (s_m_isloaded) {
            return;
        }
        s_m_isloaded = true;

        //load rules
        TextAsset textAsset = Resources.Load<TextAsset> ("json/coinsEarner");

        s_rules  = LitJson.JsonMapper.ToObject<Rule[][]>(textAsset.text);
    }

    //clear the coins earned as 0, and return the coins
    static public int ExtractCoins() {
        // Reads and zeroes the total in one call, so the same coins are not handed out twice.
        int ret = singleton.CoinsEarned;
        singleton.CoinsEarned = 0;
        return ret;
    }

    static public bool IsEarned() {
        return singleton.CoinsEarned > 0;
    }
    static public void AddCoins(int coinsCount) {
        singleton.CoinsEarned += coinsCount;
    }
    static public int CheckCoins(int coinsCount) {
        return singleton.CoinsEarned;
    }
    #endregion
}
