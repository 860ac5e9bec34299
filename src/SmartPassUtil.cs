using UnityEngine;

public class SmartPassUtil
{
    // check this app launch from SmartPass or not
    public static bool IsSmartPassApp()
    {
        return false;
    }
}
