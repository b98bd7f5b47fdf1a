// Stands in for the native share-sheet plug-in (no share sheet on this machine): logs what it
// would share.
using UnityEngine;

public class NativeShare
{
    private static NativeShare _instance;

    public static NativeShare Instance()
    {
        if (_instance == null)
        {
            _instance = new NativeShare();
        }
        return _instance;
    }

    public void ShareScreenshotWithText(string text)
    {
        Debug.Log("ShareScreenshotWithText: " + text);
    }
}
