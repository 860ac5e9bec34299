/*
 * Holds the slot index, icon resource path and url that describe one CM entry in the stage list.
 */
using UnityEngine;

public class AppCmCellData
{
    public int indexToInsert;
    public string appIconResPath;
    public string url;

    public AppCmCellData(int indexToInsert, string appIconResPath, string url)
    {
        this.indexToInsert = indexToInsert;
        this.appIconResPath = appIconResPath;
        this.url = url;
    }
}
