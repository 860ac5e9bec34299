/*
 * Static wrapper over PlayerPrefs for the player's saved flags and counters. Each property reads
 * or writes its key on every access with no caching; booleans are stored as 1 and 0, and any
 * stored value other than 1 reads as false.
 */
using UnityEngine;

public class UserData
{
    static readonly int TrueInt = 1;
    static readonly int FalseInt = 0;

    static bool IntToBool(int value)
    {
        return value == TrueInt;
    }

    static int BoolToInt(bool value)
    {
        return value ? TrueInt : FalseInt;
    }

    public static bool IsAgreedTerms
    {
        get
        {
            int value = PlayerPrefs.GetInt("IsAgreedTerms", FalseInt);
            return IntToBool(value);
        }
        set
        {
            // Nothing here calls PlayerPrefs.Save, so the value reaches disk when Unity next saves
            // PlayerPrefs, such as on a normal quit.
            PlayerPrefs.SetInt("IsAgreedTerms", BoolToInt(value));
        }
    }

    public static int StageProgress
    {
        get
        {
            return PlayerPrefs.GetInt("StageProgress", 0);
        }
        set
        {
            PlayerPrefs.SetInt("StageProgress", value);
        }
    }

    public static bool IsSentTutorialLTV
    {
        get
        {
            int value = PlayerPrefs.GetInt("IsSentTutorialLTV", FalseInt);
            return IntToBool(value);
        }
        set
        {
            PlayerPrefs.SetInt("IsSentTutorialLTV", BoolToInt(value));
        }
    }

    public static bool IsTutorialPassed
    {
        get
        {
            int value = PlayerPrefs.GetInt("IsTutorialPassed", FalseInt);
            return IntToBool(value);
        }
        set
        {
            PlayerPrefs.SetInt("IsTutorialPassed", BoolToInt(value));
        }
    }

    public static int HintTicketNum
    {
        get
        {
            // The key is spelled HintTciketNum and saved counts live under that exact string;
            // without a saved value the count starts at HintTicketSetting.defaultOwnNumber.
            return PlayerPrefs.GetInt("HintTciketNum", HintTicketSetting.defaultOwnNumber);
        }
        set
        {
            PlayerPrefs.SetInt("HintTciketNum", value);
        }
    }

    public static int LastLoginBonusRecieveTime
    {
        get
        {
            return PlayerPrefs.GetInt("LastLoginBonusRecieveTime", 0);
        }
        set
        {
            PlayerPrefs.SetInt("LastLoginBonusRecieveTime", value);
        }
    }

    public static int StageCostSum
    {
        get
        {
            return PlayerPrefs.GetInt("StageCostSum", 0);
        }
        set
        {
            PlayerPrefs.SetInt("StageCostSum", value);
        }
    }
}
