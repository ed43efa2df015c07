/*
 * Keeps the player's gun and bullet upgrade levels as static indices into two tier arrays. The
 * arrays are copied from this component's inspector fields in Awake, so the static calls work only
 * after an instance has woken. Upgrading charges GamePoint the current tier's RequiredPoints
 * unless forced, and downgrades stop at index zero. IsAvaliableToUpgrade reports whether any
 * further tier is affordable, but returns true at most once per 1000 points gained.
 */
using UnityEngine;

public class Upgrade : MonoBehaviour
{
    public UpgradeParameters[] Guns;
    public UpgradeParameters[] Bullets;
    static int sGunIndex = 0;
    static int sBulletIndex;
    static UpgradeParameters[] sGuns;
    static UpgradeParameters[] sBullets;
    static int sLastRecordPoint;

    public static UpgradeParameters[] GetGuns()
    {
        return sGuns;
    }

    public static UpgradeParameters GetCurrentGun()
    {
        return sGuns[sGunIndex];
    }

    public static UpgradeParameters GetNextGun()
    {
        // Returns null at the last tier, so callers must check before reading it.
        if (sGunIndex < sGuns.Length - 1)
            return sGuns[sGunIndex + 1];
        else return null;
    }

    public static int GetCurrentGunIndex()
    {
        return sGunIndex;
    }

    public static bool UpgradeGun(bool iForce)
    {
        return TryUpgrade(sGuns, ref sGunIndex, iForce);
    }

    public static void DowngradeGun()
    {
        sGunIndex = Mathf.Max(sGunIndex - 1, 0);
    }

    public static UpgradeParameters[] GetBullets()
    {
        return sBullets;
    }

    public static UpgradeParameters GetCurrentBullet()
    {
        return sBullets[sBulletIndex];
    }

    public static UpgradeParameters GetNextBullet()
    {
        if (sBulletIndex < sBullets.Length - 1)
            return sBullets[sBulletIndex + 1];
        else return null;
    }

    public static int GetCurrentBulletIndex()
    {
        return sBulletIndex;
    }

    public static bool UpgradeBullet(bool iForce)
    {
        return TryUpgrade(sBullets, ref sBulletIndex, iForce);
    }

    public static void DowngradeBullet()
    {
        sBulletIndex = Mathf.Max(sBulletIndex - 1, 0);
    }

    public static bool IsAvaliableToUpgrade()
    {
        int point = GamePoint.Get();
        // The check is gated on points gained since the last true result. With 2500 recorded, 3400
        // points returns false, and 3500 is the first total that can pass. The record starts at
        // zero, so totals under 1000 never pass.
        if (point - sLastRecordPoint < 1000)
            return false;
        // Stops before the last index, which has no next tier. The price at an index is the cost
        // of leaving that tier.
        for (int gun = GetCurrentGunIndex(); gun < sGuns.Length - 1; gun++)
        {
            if (point >= sGuns[gun].RequiredPoints)
            {
                sLastRecordPoint = point;
                return true;
            }
        }
        for (int bullet = GetCurrentBulletIndex(); bullet < sBullets.Length - 1; bullet++)
        {
            if (point >= sBullets[bullet].RequiredPoints)
            {
                sLastRecordPoint = point;
                return true;
            }
        }
        return false;
    }

    static bool TryUpgrade(UpgradeParameters[] iInfoArray, ref int ioIndex, bool iForce)
    {
        // At the last tier nothing is charged and the index stays. An empty array also ends here,
        // because Length - 1 is -1.
        if (ioIndex >= iInfoArray.Length - 1)
            return false;
        if (!iForce)
        {
            int requiredPoints = -iInfoArray[ioIndex].RequiredPoints;
            int remainingPoints = GamePoint.Add(requiredPoints);
            // If GamePoint.Add returns anything other than the negative cost it was given, that
            // returned amount is added back negated and the tier is left unchanged.
            if (remainingPoints != requiredPoints)
            {
                GamePoint.Add(-remainingPoints);
                return false;
            }
        }
        ++ioIndex;
        return true;
    }

    void Awake()
    {
        sGuns = Guns;
        sBullets = Bullets;
        // The indices are static and can outlive the instance, so they are clamped to the arrays
        // assigned here.
        sGunIndex = Mathf.Clamp(sGunIndex, 0, sGuns.Length - 1);
        sBulletIndex = Mathf.Clamp(sBulletIndex, 0, sBullets.Length - 1);
        // The component has no per-frame work once the arrays are published.
        enabled = false;
    }

    public static void SetGunIndex( int iIndex )
	{
		// The index is stored as given, with no clamping, and the getters index the arrays with it
		// directly.
		sGunIndex = iIndex;
	}
	
	public static int GetGunIndex()
	{
		return sGunIndex;
	}
	
	public static void SetBulletIndex( int iIndex )
	{
		sBulletIndex = iIndex;
	}
	
	public static int GetBulletIndex()
	{
		return sBulletIndex;
	}
}
