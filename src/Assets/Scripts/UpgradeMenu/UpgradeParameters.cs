/*
 * Describes one upgrade tier: a name image, a prefab, a point cost and gauge values.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeParameters
{
    public Texture2D Name;
    public Transform Object;
    public int RequiredPoints;
    public float[] Parameters;
}
