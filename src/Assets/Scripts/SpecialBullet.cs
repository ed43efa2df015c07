/*
 * Holds the special bullet types in static fields copied from the first instance to wake. It also
 * tracks the currently equipped type and a count of shop specials. SetCurrent and UseCurrent write
 * the chosen ID through GameManager, and Awake restores the saved ID, so the equipped type
 * survives a restart. DrawTypeID picks a type at random, weighted by Rate.
 */
using UnityEngine;

public class SpecialBullet : MonoBehaviour
{
	[System.Serializable]
	public class STextures {
		public Texture2D Idle;
	};
	[System.Serializable]
	public class SType {
		public int ID;
		public string Name;
		public int Rate;

		public Transform Gun;
		public STextures Textures;
	}
	public SType[] Types;
	public SType ShopSpecialType;

	private static bool sIsInitialize = false;
	
	/// <summary>
	/// Draws a random number below the rate total and subtracts each Rate until one fits. With
	/// Rates 3 and 1, draws of 0 to 2 give the first ID and 3 gives the second. Returns 0 if no
	/// type is chosen.
	/// </summary>
	public static int DrawTypeID()
	{
		int result = 0;
		int random = Random.Range(0, sRateTotal);
		for(int index = 0; index < sTypes.Length; index++)
		{
			if(random < sTypes[index].Rate)
			{
				result = sTypes[index].ID;
				break;
			}
			random -= sTypes[index].Rate;
		}
		return result;
	}

	public static SType[] GetTypes()
	{
		return sTypes;
	}

	public static SType GetCurrent()
	{
		return sCurrentType;
	}
	
	public static void UseCurrent()
	{
		sCurrentType = null;
		GameManager.SetSpecialBulletID(0);
	}
	
	/// <summary>
	/// Returns false and leaves the current type unchanged when no type has the given ID.
	/// </summary>
	public static bool SetCurrent(int iTypeID)
	{
		for(int index = 0; index < sTypes.Length; index++)
		{
			if(sTypes[index].ID == iTypeID)
			{
				sCurrentType = sTypes[index];
				GameManager.SetSpecialBulletID(sCurrentType.ID);
				return true;
			}
		}
		return false;
	}

	public static void SetShopSpecialCount(int iCount)
	{
		sShopSpecialCount = iCount;
	}
	
	public static int GetShopSpecialCount()
	{
		return sShopSpecialCount;
	}
	
	public static void AddShopSpecialCount(int iCount)
	{
		SetShopSpecialCount(GetShopSpecialCount() + iCount);
	}
	
	public static bool IsShopSpecial()
	{
		return sShopSpecialCount > 0;
	}
	
	/// <summary>
	/// Never lowers the count below zero. AddShopSpecialCount applies no bound.
	/// </summary>
	public static void UseShopSpecial()
	{
		if(sShopSpecialCount > 0)
		{
			sShopSpecialCount--;
		}
	}
	
	public static SType GetShopSpecial()
	{
		return sShopSpecialType;
	}

	private void Awake()
	{
		// Only the first instance to wake fills the statics; later ones return here.
		if(sIsInitialize) return;
		
		sTypes = Types;
		sCurrentType = null;
		sRateTotal = 0;
		sShopSpecialType = ShopSpecialType;
		for(int index = 0; index < sTypes.Length; index++)
		{
			sRateTotal += sTypes[index].Rate;
		}

		//スペシャル弾特殊処理用
		SetCurrent(GameManager.GetSpecialBulletID());

		sIsInitialize = true;

		//生成したら、活性化、非活性化処理は打ち止め
		enabled = false;
	}

	private static SType[] sTypes;
	private static SType sCurrentType;
	private static int sRateTotal;
	private static SType sShopSpecialType;
	private static int sShopSpecialCount;
}
