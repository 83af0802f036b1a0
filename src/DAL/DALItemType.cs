/*
 * Builds the item type tree. ReLoad copies Model.MRItemType records into a list and an id
 * dictionary, links each type to its parent, and attaches each DALPetItem to the type it reports.
 * A type becomes a root when its parent id is its own id or when that parent is not found. The
 * static accessors call Load first, so the tree is built on first use. Instances then answer
 * recursive queries over their items and child types, such as counting newly unlocked items or
 * collecting bought ones.
 */
using System.Collections.Generic;
using I2.Loc;

namespace DAL {
/// <summary>
/// Item type DAL class.
/// </summary>
public class DALItemType {
public string ItemTypeId;
public string ItemTypeNameSID;
public string ItemTypeAboutSID;
public string ParentItemTypeId;
public int UnlockLevel = -1;
public int UnlockCoins = 0;
public int UnlockDiamonds = 0;

private DALItemType m_parentObj;

private List<DALItemType> m_childrenList = new List<DALItemType>();

private List<DALPetItem> m_itemList = new List<DALPetItem>();

public DALItemType() {
}

public override string ToString() {
    return base.ToString() + " " + ItemTypeId + " " + ParentItemTypeId;
}

public string GetItemTypeName() {
    return Localization.Get(ItemTypeNameSID);
}

public string GetItemTypeAbout() {

     return Localization.Get(ItemTypeAboutSID);
}

public bool HasParent() {
    return !(m_parentObj == null);
}

public DALItemType GetParent() {
    return m_parentObj;
}

public List<DALItemType> GetChildrenList() {
    return m_childrenList;
}

public List<DALPetItem> GetItemList() {
    return m_itemList;
}

/// <summary>
/// recursiveDepth limits how many levels of children are counted. At 0 only this type's items
/// count, at 1 the direct children's items are added, and each level passes the depth minus one
/// down.
/// </summary>
public int CalculateNewUnlockItemCount(int recursiveDepth = 0) {
    int result = 0;
    foreach (DALPetItem item in m_itemList) {
        if (item.IsNewUnlock()) {
            ++result;
        }
    }
    if (recursiveDepth > 0) {
        foreach (DALItemType childType in m_childrenList) {
            result += childType.CalculateNewUnlockItemCount(recursiveDepth - 1);
        }
    }
    return result;
}

/// <summary>
/// Appends every item with a nonzero bought count to the list and returns the sum of the counts,
/// not the number of items. Items with counts 2, 0 and 3 add two entries and return 5.
/// </summary>
public int FillBoughtItemList(List<DALPetItem> boughtPetItemList, int recursiveDepth = 0) {
    int result = 0;
    foreach (DALPetItem item in m_itemList) {
        int boughtCount = item.GetBoughtCount();
        if (boughtCount == 0) {
            continue;
        }
        result += boughtCount;
        boughtPetItemList.Add(item);
    }
    if (recursiveDepth > 0) {
        foreach (DALItemType childType in m_childrenList) {
            result += childType.FillBoughtItemList(boughtPetItemList, recursiveDepth - 1);
        }
    }
    return result;
}

//***************************** static data and methods 

private static bool s_m_isloaded = false;

private static Dictionary<string, DALItemType> s_m_all_dict = new Dictionary<string, DALItemType>();

private static List<DALItemType> s_m_all_list = new List<DALItemType>();

private static List<DALItemType> s_m_root_list = new List<DALItemType>();

public static void Load() {
    if (!s_m_isloaded) {
        ReLoad();
    }
}

public static void ReLoad() {
    // The flag is set before the rebuild because GetObjById below calls Load, which would
    // otherwise start ReLoad again.
    s_m_isloaded = true;

    s_m_all_dict.Clear();
    s_m_all_list.Clear();

    List<Model.MRItemType> mrList = Model.MRItemType.GetList();
    foreach (Model.MRItemType mrItemType in mrList) {
        DALItemType itemType = new DALItemType();
        itemType.ItemTypeId = mrItemType.ItemTypeId;
        itemType.ItemTypeNameSID = mrItemType.ItemTypeNameSID;
        itemType.ItemTypeAboutSID = mrItemType.ItemTypeAboutSID;
        itemType.ParentItemTypeId = mrItemType.ParentItemTypeId;
        itemType.UnlockLevel = mrItemType.UnlockLevel;
        itemType.UnlockCoins = mrItemType.UnlockCoins;
        itemType.UnlockDiamonds = mrItemType.UnlockDiamonds;

        s_m_all_list.Add(itemType);
        s_m_all_dict[itemType.ItemTypeId] = itemType;
    }
    s_m_root_list.Clear();
    foreach (DALItemType itemType in s_m_all_list) {
        DALItemType parentItemType = null;
        // A type that lists itself as its parent is treated as a root rather than as its own
        // child.
        if (itemType.ParentItemTypeId != itemType.ItemTypeId) {
            parentItemType = GetObjById(itemType.ParentItemTypeId);
        }
        if (parentItemType == null) {
            s_m_root_list.Add(itemType);
            continue;
        }

        itemType.m_parentObj = parentItemType;
        parentItemType.m_childrenList.Add(itemType);
    }
    // Each item is added to the item list of the type returned by its GetItemType, and
    // CalculateNewUnlockItemCount and FillBoughtItemList then read that list.
    List<DALPetItem> itemList = DALPetItem.AllList();
    foreach (DALPetItem item in itemList) {
        DALItemType itemType = item.GetItemType();
        itemType.m_itemList.Add(item);
    }
}

public static List<DALItemType> AllList() {
    Load();

    return s_m_all_list;
}

public static DALItemType GetObjById(string id) {
    Load();

    if (s_m_all_dict.ContainsKey(id)) {
        return s_m_all_dict[id];
    }
    return null;
}

public static List<DALItemType> RootList() {

    Load();

    return s_m_root_list;
}

}
}
