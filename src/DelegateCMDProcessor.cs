using System;
using System.Collections.Generic;
using System.Globalization;
using DAL;
using UnityEngine.SceneManagement;

/// <summary>
///  The commands of the Test_DAL console. Each takes the command and its operand and returns the
///  text to show.
/// </summary>
public static class DelegateCMDProcessor
{
    /// <summary>
    ///  M: pet info, experience and status.
    /// </summary>
    public static string M(string cmd, string operand)
    {
        return DALPetInfo.GetString() + "\n" + DALPetExp.GetString() + "\n" + DALPetStatus.GetString();
    }

    /// <summary>
    ///  ex [n]: adds n experience, then shows the experience.
    /// </summary>
    public static string ex(string cmd, string operand)
    {
        string[] args = Args(operand);
        if (args.Length > 0)
        {
            float n;
            if (!ParseNumber(args[0], out n))
            {
                return NotNumber(args[0]);
            }
            DALPetExp.AddEXP(n);
        }
        return DALPetExp.GetString();
    }

    /// <summary>
    ///  Pet [name]: sets the pet's name, then shows the pet info.
    /// </summary>
    public static string Pet(string cmd, string operand)
    {
        string name = operand.Trim();
        if (name.Length > 0)
        {
            DALPetInfo.SetPetName(name);
        }
        return DALPetInfo.GetString();
    }

    /// <summary>
    ///  ListItem [typeId]: one line per item, only that type's items when given.
    /// </summary>
    public static string ListItem(string cmd, string operand)
    {
        string[] args = Args(operand);
        List<DALPetItem> list = DALPetItem.AllList();
        if (args.Length > 0)
        {
            DALItemType itemType = DALItemType.GetObjById(args[0]);
            if (itemType == null)
            {
                return NotFound("item type", args[0]);
            }
            list = itemType.GetItemList();
        }
        string str = string.Empty;
        foreach (DALPetItem pi in list)
        {
            str += pi.ToString() + " " + pi.GetItemName() + "\n";
        }
        return str.Length > 0 ? str : "no item";
    }

    /// <summary>
    ///  BuyItem id [count]: buys the item count times (once by default).
    /// </summary>
    public static string BuyItem(string cmd, string operand)
    {
        string[] args = Args(operand);
        DALPetItem pi = FindItem(args);
        if (pi == null)
        {
            return NotFound("item", Arg(args, 0));
        }
        int count = 1;
        if (args.Length > 1 && !int.TryParse(args[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out count))
        {
            return NotNumber(args[1]);
        }
        string str = string.Empty;
        for (int i = 0; i < count; i++)
        {
            str += EventString(pi.Buy()) + "\n";
        }
        return str + pi.ToString();
    }

    /// <summary>
    ///  EatItem id: eats one and applies the eat event's status effects.
    /// </summary>
    public static string EatItem(string cmd, string operand)
    {
        string[] args = Args(operand);
        DALPetItem pi = FindItem(args);
        if (pi == null)
        {
            return NotFound("item", Arg(args, 0));
        }
        if (!pi.IsBought())
        {
            return "!none bought of '" + pi.ItemId + "'";
        }
        DALEvent ev = pi.Eat();
        if (ev != null)
        {
            DALPetStatus.UpdateStatusByEffectDict(ev.StatusEffectDict);
        }
        return EventString(ev) + "\n" + pi.ToString() + "\n" + DALPetStatus.GetString();
    }

    /// <summary>
    ///  ActiveItem id: activates the item.
    /// </summary>
    public static string ActiveItem(string cmd, string operand)
    {
        string[] args = Args(operand);
        DALPetItem pi = FindItem(args);
        if (pi == null)
        {
            return NotFound("item", Arg(args, 0));
        }
        return EventString(pi.Active()) + "\n" + pi.ToString();
    }

    /// <summary>
    ///  DASM [value]: sets every status to the normalized value (1 by default).
    /// </summary>
    public static string DASM(string cmd, string operand)
    {
        string[] args = Args(operand);
        float v = 1;
        if (args.Length > 0 && !ParseNumber(args[0], out v))
        {
            return NotNumber(args[0]);
        }
        foreach (DALPetStatus ps in DALPetStatus.AllList())
        {
            ps.DebugSetNormalizedValue(v);
        }
        return DALPetStatus.GetString();
    }

    /// <summary>
    ///  USED pairs: applies status effects written as "S_hunger 10 S_happy -5".
    /// </summary>
    public static string USED(string cmd, string operand)
    {
        string[] args = Args(operand);
        Dictionary<string, double> dict = new Dictionary<string, double>();
        for (int i = 0; i < args.Length; i += 2)
        {
            if (DALPetStatus.GetObjById(args[i]) == null)
            {
                return NotFound("status", args[i]);
            }
            float v;
            if (!ParseNumber(Arg(args, i + 1), out v))
            {
                return NotNumber(Arg(args, i + 1));
            }
            dict[args[i]] = v;
        }
        DALPetStatus.UpdateStatusByEffectDict(dict);
        return DALPetStatus.GetString();
    }

    /// <summary>
    ///  LoadLevel scene: loads the scene.
    /// </summary>
    public static string LoadLevel(string cmd, string operand)
    {
        string scene = operand.Trim();
        if (scene.Length == 0)
        {
            return "!no scene given";
        }
        SceneManager.LoadScene(scene);
        return "loading scene '" + scene + "'";
    }

    private static string[] Args(string operand)
    {
        return operand.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
    }

    private static string Arg(string[] args, int i)
    {
        return i < args.Length ? args[i] : string.Empty;
    }

    private static DALPetItem FindItem(string[] args)
    {
        return DALPetItem.GetObjById(Arg(args, 0));
    }

    private static bool ParseNumber(string s, out float v)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
    }

    private static string EventString(DALEvent ev)
    {
        return ev == null ? "no event" : ev.ToString();
    }

    private static string NotFound(string what, string s)
    {
        return "!not found " + what + " '" + s + "'";
    }

    private static string NotNumber(string s)
    {
        return "!not a number '" + s + "'";
    }
}
