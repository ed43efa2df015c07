/*
 * Global build switches. init forces analytics on and keyboard control off when release is true;
 * otherwise the field defaults stay.
 */
using UnityEngine;

public static class Property
{
    public static bool release = true;

    public static string BundleIdentifier = "jp.brarovik.popcork";

    public static bool analytics = true;

    // キーボードコントロール
    public static bool keyControl = true;

    // 初期化を行います
    public static void init()
    {
        if (release)
        {
            analytics = true;
            keyControl = false;
        }
    }
}
