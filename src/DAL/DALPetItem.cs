/*
 * Builds the item catalog from MRItem rows, then overlays each item's saved state (unlocked, newly
 * unlocked, active, bought count) from MWPetItem records. ReLoad runs three passes: it creates one
 * object per row, links items through LowItemIdList into lower and upper lists, then applies saved
 * state and deletes records whose item no longer exists. Each state change on an instance is saved
 * at once through MWPetItem.Save, for that item alone. Activating an item switches off the others
 * of its type, and buying passes its accelerator points to DALPetExp.
 */
using System;
using System.Collections.Generic;
using DB;
using UnityEngine;

namespace DAL
{
    /// <summary>
    ///  宠物物品
    /// </summary>
    public class DALPetItem
    {
        // 属性
        public string ItemId;
        /// <summary>
        /// Key passed to DALItemType.GetObjById to find the item's type and its sibling items.
        /// </summary>
        public string ItemTypeId;
        /// <summary>
        ///  物品名称的SID(查询Localization表)
        /// </summary>
        public string ItemNameSID;
        /// <summary>
        ///  物品描述的SID(查询Localization表)
        /// </summary>
        public string ItemAboutSID;
        /// <summary>
        ///  Resource Id
        /// </summary>
        public string ResourceId;

        /// <summary>
        ///  解锁等级
        /// </summary>
        public int UnlockLevel;
        /// <summary>
        ///   解锁金币
        /// </summary>
        public int UnlockCoins;
        /// <summary>
        ///  解锁钻石
        /// </summary>
        public int UnlockDiamonds;
        /// <summary>
        ///  使用此项目可以增加的挡板指数
        /// </summary>
        public int ExpAcceloratorPoint;
        /// <summary>
        /// 升级时间 -- 秒
        /// </summary>
        public int UpgradeSeconds;
        /// <summary>
        ///  特殊性质 -- Bit
        /// </summary>
        public int Flag;

        /// <summary>
        /// Ids of the items this one points down to; ReLoad turns them into object links.
        /// </summary>
        public List<string> LowItemIdList = new List<string>();
        /// <summary>
        /// Items whose LowItemIdList names this one, filled by ReLoad.
        /// </summary>
        private List<DALPetItem> m_upperItemList = new List<DALPetItem>();
        /// <summary>
        /// Objects resolved from LowItemIdList. Ids with no matching item are logged and left out.
        /// </summary>
        private List<DALPetItem> m_lowerItemList = new List<DALPetItem>();

        // 内存属性
        /// <summary>
        ///  是否解锁了
        /// </summary>
        private bool m_isUnlock;
        /// <summary>
        ///  是否是新增解锁
        /// </summary>
        private bool m_isNewUnlock;
        /// <summary>
        ///  是否是Active
        /// </summary>
        private bool m_isActive;        
        /// <summary>
        ///  购买数
        /// </summary>
        private int m_bought_count;

        /// <summary>
        /// 构造函数
        /// </summary>
        public DALPetItem()
        {
            
        }

        public override string ToString()
        {
            return base.ToString() + " " + this.ItemId + " " + this.ItemTypeId + " " + this.m_isUnlock + " " + this.m_isNewUnlock + " " + this.m_isActive + " " + this.m_bought_count;
        }

        /// <summary>
        /// 获取名字
        /// </summary>
        /// <returns></returns>
        public string GetItemName()
        {
            return Localization.Get(this.ItemNameSID);
        }
        /// <summary>
        /// 获取介绍
        /// </summary>
        /// <returns></returns>
        public string GetItemAbout()
        {
            return Localization.Get(this.ItemAboutSID);
        }
        /// <summary>
        ///  获取ResourceId
        /// </summary>
        /// <returns></returns>
        public string GetResourceId()
        {
            return this.ResourceId;
        }
        /// <summary>
        ///  获取ResourceObj
        /// </summary>
        /// <returns></returns>
        public object GetResourceObj()
        {
            // A missing resource is logged and null is still returned, so callers must handle
            // null.
            GameObject go = ResourceMgr.GetResourceById(this.ResourceId);
            if (go == null)
            {
                GLConsole.Log("Item : " + this.ItemId + " Not Found Resource Id : " + this.ResourceId);
            }
            return go;
        }
        /// <summary>
        /// 判断是否是隐藏物品（不会在shop列表中显示）
        /// </summary>
        /// <returns></returns>
        public bool IsHiddenItem()
        {
            // Bit 0 of Flag marks a hidden item: Flag 5 (binary 101) is hidden, Flag 4 is not. No
            // other bit is read here.
            return (this.Flag & 1) != 0;
        }
        /// <summary>
        /// 获取类型
        /// </summary>
        /// <returns></returns>
        public DALItemType GetItemType()
        {
            return DALItemType.GetObjById(this.ItemTypeId);
        }
        /// <summary>
        ///  获取低优先级的列表
        /// </summary>
        /// <returns></returns>
        public List<DALPetItem> GetUpperItemList()
        {
            return m_upperItemList;
        }
        /// <summary>
        ///  获取更高优先级的列表
        /// </summary>
        /// <returns></returns>
        public List<DALPetItem> GetLowerItemList()
        {
            return m_lowerItemList;
        }
        /// <summary>
        /// 判断是否已经解锁
        /// </summary>
        /// <returns></returns>
        public bool IsUnlock()
        {
            return this.m_isUnlock;
        }
        /// <summary>
        /// 解锁
        /// </summary>
        /// <returns></returns>
        public bool Unlock()
        {
            // A second unlock returns false and does not raise the new-unlock mark again.
            if (this.IsUnlock())
            {
                return false;
            }
            this.m_isUnlock = true;
            // The unlock stays marked as new until SetNewUnlockFalse clears it.
            this.m_isNewUnlock = true;
            Save();
            return true;
        }
        /// <summary>
        ///  是否是新添加解锁
        /// </summary>
        /// <returns></returns>
        public bool IsNewUnlock()
        {
            return this.m_isNewUnlock;
        }
        /// <summary>
        ///  修改新添加解锁值为 - false
        /// </summary>
        /// <returns></returns>
        public bool SetNewUnlockFalse()
        {
            // Saves only when the flag actually changes.
            if (!this.IsNewUnlock())
            {
                return false;
            }
            this.m_isNewUnlock = false;
            Save();
            return true;
        }
        /// <summary>
        /// 判断是否是激活状态
        /// </summary>
        /// <returns></returns>
        public bool IsActive()
        {
            return this.m_isActive;
        }
        /// <summary>
        /// 激活为当前状态
        /// </summary>
        /// <returns></returns>
        public DALEvent Active()
        {
            // An item that is already active returns null, so a non-null event means the state
            // changed.
            if (this.IsActive())
            {
                return null;
            }
            // Every other item of the same type is switched off first, and each one that was
            // active saves itself, before this item becomes active.
            List<DALPetItem> list = this.GetItemType().GetItemList();
            foreach (DALPetItem pi in list)
            {
                if (pi.ItemId != this.ItemId)
                {
                    pi.UnActive();
                }
            }
            this.m_isActive = true;
            Save();
            return DALEvent.E_ActiveItem(this.ItemId);
        }
        /// <summary>
        /// 关闭激活状态
        /// </summary>
        /// <returns></returns>
        public bool UnActive()
        {
            if (!this.IsActive())
            {
                return false;
            }
            this.m_isActive = false;
            Save();
            return true;
        }
        /// <summary>
        ///  是否被购买过
        /// </summary>
        /// <returns></returns>
        public bool IsBought()
        {
            return m_bought_count > 0;
        }
        /// <summary>
        ///  获取购买数
        /// </summary>
        /// <returns></returns>
        public int GetBoughtCount()
        {
            return m_bought_count;
        }
        /// <summary>
        ///  设置购买
        /// </summary>
        /// <returns></returns>
        public DALEvent Buy()
        {
            // Payment and unlock checks are not made here. The count goes up on every call and is
            // saved before the accelerator points are added.
            this.m_bought_count++;
            Save();
            // AddExpAccelerator ignores points of zero or less.
            DALPetExp.AddExpAccelerator(ExpAcceloratorPoint);
            return DALEvent.E_BuyItem(ItemId);
        }
        /// <summary>
        ///  消耗品消失，非消耗品不会消失
        /// </summary>
        /// <returns></returns>
        public DALEvent Eat()
        {
            // Returns null when the count is zero, so this method never takes the count below
            // zero.
            if (!this.IsBought())
            {
                return null;
            }
            this.m_bought_count--;
            Save();
            return DALEvent.E_EatItem(this.ItemId);
        }

        /// <summary>
        ///  本地保存
        /// </summary>
        private void Save()
        {
            // Writes only this item's state, keyed by ItemId.
            Model.MWPetItem.Save(ItemId, m_isUnlock, m_isNewUnlock, m_isActive, m_bought_count);
        }

        /// <summary>
        /// Set before ReLoad builds anything, so the GetObjById calls inside ReLoad do not start
        /// another load.
        /// </summary>
        private static bool s_m_isloaded = false;
        /// <summary>
        /// Lookup by ItemId. If an id repeats among the rows, this keeps the last object, while the
        /// list keeps both.
        /// </summary>
        private static Dictionary<string, DALPetItem> s_m_all_dict = new Dictionary<string, DALPetItem>();
        private static List<DALPetItem> s_m_all_list = new List<DALPetItem>();

        public static void Load()
        {
            if (!s_m_isloaded)
            {
                ReLoad();
            }
        }
        /// <summary>
        /// Clears and rebuilds both collections, so objects obtained before a reload are no longer
        /// the ones in the catalog.
        /// </summary>
        public static void ReLoad()
        {
            s_m_isloaded = true;
            s_m_all_dict.Clear();
            s_m_all_list.Clear();
            List<Model.MRItem> list = Model.MRItem.GetList();
            foreach (Model.MRItem wsc in list)
            {
                DALPetItem pi = new DALPetItem();
                pi.ItemId = wsc.ItemId;
                pi.ItemTypeId = wsc.ItemTypeId;
                pi.ItemNameSID = wsc.ItemNameSID;
                pi.ItemAboutSID = wsc.ItemAboutSID;

                pi.ResourceId = wsc.ResourceId;

                pi.UnlockLevel = wsc.UnlockLevel;
                pi.UnlockCoins = wsc.UnlockCoins;
                pi.UnlockDiamonds = wsc.UnlockDiamonds;
                pi.ExpAcceloratorPoint = wsc.ExpAcceloratorPoint;
                pi.UpgradeSeconds = wsc.UpgradeSeconds;
                pi.Flag = wsc.Flag;

                pi.LowItemIdList = wsc.LowItemIdList;

                s_m_all_list.Add(pi);
                s_m_all_dict[pi.ItemId] = pi;
            }
            // Linking runs after all objects exist, so an id may point to any row. If A lists B, B
            // joins A's lower list and A joins B's upper list; an id listed twice is linked twice.
            foreach (DALPetItem pi in s_m_all_list)
            {
                foreach (string id in pi.LowItemIdList)
                {
                    DALPetItem o = DALPetItem.GetObjById(id);
                    if (o == null)
                    {
                        GLConsole.Log(pi.ItemId + " : Not Found Lower Item Obj Id : " + id);
                    }
                    else
                    {
                        pi.m_lowerItemList.Add(o);
                        o.m_upperItemList.Add(pi);
                    }
                }
            }
            // Saved state is matched by ItemId. Items without a record keep the false and zero
            // defaults.
            List<Model.MWPetItem> wlist = Model.MWPetItem.GetList();
            int delColC = 0;
            foreach (Model.MWPetItem wpi in wlist)
            {
                DALPetItem pi = DALPetItem.GetObjById(wpi.ItemId);
                if (pi == null)
                {
                    ++delColC;
                    // Records for items no longer in the catalog are deleted and counted for the
                    // log line below.
                    Model.MWPetItem.Delete(wpi.ItemId);
                    continue;
                }
                pi.m_isUnlock = wpi.IsUnlocked;
                pi.m_isNewUnlock = wpi.IsNewUnlocked;
                pi.m_isActive = wpi.IsActive;
                pi.m_bought_count = wpi.BoughtCount;
            }
            if (delColC > 0)
            {
                GLConsole.Log("DALPetItem:Reload:清除不存在的PetItem记录数：" + delColC);
            }
        }

        /// <summary>
        /// 获取所有
        /// </summary>
        /// <returns></returns>
        public static List<DALPetItem> AllList()
        {
            Load();
            return s_m_all_list;
        }
        /// <summary>
        /// 通过ID获取
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DALPetItem GetObjById(string id)
        {
            Load();
            if (s_m_all_dict.ContainsKey(id))
            {
                return s_m_all_dict[id];
            }
            return null;
        }

        /// <summary>
        ///  获取下一个
        /// </summary>
        /// <param name="itemList"></param>
        /// <param name="currentIndex"></param>
        /// <param name="offset"></param>
        /// <param name="showHiddenItem">是否显示隐藏的物品</param>
        /// <returns></returns>
        public static int FindNextIndex(List<DALPetItem> itemList, int currentIndex = -1, int offset = 1, bool showHiddenItem = false)
        {
            // Steps over offset visible items from currentIndex, wrapping at both ends, and moves
            // backwards for a negative offset. Example: with five items and 1 and 2 hidden,
            // starting at 0 with offset 1 skips to 3, and offset -1 goes to 4. The default start
            // of -1 with offset 1 gives the first visible item.
            int idx = currentIndex;
            int one = offset < 0 ? -1 : 1;
            // count is the absolute offset; an offset of 0 returns currentIndex unchanged.
            int count = one * offset;
            int c = 0;
            for (int i = 0; i < count; i++)
            {
                c = 0;
                // Tries at most Count positions per step, so a list with no visible item cannot
                // loop forever.
                while (c < itemList.Count)
                {
                    // Adding Count before the modulo keeps the result non-negative when stepping
                    // back from 0: (0 - 1 + 5) % 5 is 4.
                    idx = (idx + one + itemList.Count) % itemList.Count;
                    if(showHiddenItem || !(itemList[idx].IsHiddenItem()))
                    {
                        break;
                    }
                    c++;
                }
                // No visible item was found, or the list is empty. The original index is returned,
                // even if earlier steps had already moved.
                if (c >= itemList.Count)
                {
                    idx = currentIndex;
                    break;
                }
            }
            return idx;
        }
    }
}
