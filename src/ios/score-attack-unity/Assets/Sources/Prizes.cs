/*
 * Static registry of prize definitions, built from the inspector list by the first Prizes instance
 * to wake; later instances skip the setup. It maps IDs to PrizeParameters, runs weighted draws
 * filtered by zone and player level, forwards counts to GameManager, and recomputes
 * GameState.ALL_COLLECTED in Update after any count changes. Textures are loaded from Resources on
 * demand, and flags mark them so each is loaded once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Prizes : MonoBehaviour
{
	public const int ID_MIN = 1;
	public const int ID_MAX = 128;
	public const int COUNT_MAX = 999;

	public Transform DropEffect;
	public PrizeParameters[] PrizeList;

	// 初期化済みフラグ
	private static bool                          sIsInitialize = false;

	/// <summary>
	/// Set by SetCount and Awake, this tells Update to recheck whether every prize has been
	/// collected.
	/// </summary>
	private static bool                          sCountDirty   = true;

	// 落下時のエフェクト
	private static Transform                     sDropEffect;

	// 景品のID
	private static int[]                         sIDs;

	// 景品
	private static Dictionary<int, PrizeParameters> sPrizes;

	// 抽選結果に使用するID
	private static int[]                         sDrawIDs;

	// 抽選結果に使用するレート
	private static int[]                         sDrawRates;

	public static Transform GetDropEffect()
	{
		return sDropEffect;
	}

	/// <summary>
	/// IDの一覧を取得
	/// </summary>
	public static int[] GetPrizeIDs()
	{
		return sIDs;
	}

	/// <summary>
	/// パラメータを取得
	/// </summary>
	public static PrizeParameters GetParameters(int iPrizeID)
	{
		return sPrizes.ContainsKey(iPrizeID) ? sPrizes[iPrizeID] : null;
	}

	/// <summary>
	/// 景品数を設定
	/// </summary>
	public static void SetCount(int iPrizeID, int iCount)
	{
		GameManager.SetPrizeCount(iPrizeID, iCount);
		sCountDirty = true;
	}

	/// <summary>
	/// 景品数を取得
	/// </summary>
	public static int GetCount(int iPrizeID)
	{
		return GameManager.GetPrizeCount(iPrizeID);
	}

	/// <summary>
	/// 景品数を加算
	/// </summary>
	public static void AddCount(int iPrizeID, int iCount)
	{
		SetCount(iPrizeID, GetCount(iPrizeID) + iCount);
	}

	/// <summary>
	/// 取得済みかどうか
	/// </summary>
	public static bool IsCollected(int iPrizeID)
	{
		// When ALL_COLLECTED is set, every prize reports as collected, even one with a count of 0.
		return (GameManager.GetPrizeCount(iPrizeID) > 0) || GameState.Get(GameState.ALL_COLLECTED);
	}

	/// <summary>
	/// 景品の出現抽選を行う
	/// </summary>
	public static int DrawPrizeID(PrizeParameters.EAppearanceZone iZone)
	{
		int iPrizeID = 0;
		int iIndex   = 0;
		int iRateSum = 0;
		// Before Awake has built the tables, the draw returns 0.
		if (sIsInitialize)
		{
			// ゾーンとレベルから抽選候補のIDを選出してレート和を求める
			for (int i = 0; i < sIDs.Length; i++)
			{
				PrizeParameters iParameters = sPrizes[sIDs[i]];
				if (iParameters.AppearanceZone != iZone)
				{
					continue;
				}
				// Prizes that need a higher player level are left out.
				if (iParameters.AppearanceLevel > PlayerLevel.Get())
				{
					continue;
				}
				// The scratch arrays are sized for all prizes and reused, so only the first iIndex
				// entries are valid for this draw.
				sDrawIDs[iIndex]   = iParameters.ID;
				sDrawRates[iIndex] = iParameters.AppearanceRate;
				iRateSum += sDrawRates[iIndex];
				iIndex++;
			}

			// 抽選
			if (iIndex > 0 && iRateSum > 0)
			{
				// Weighted pick. With rates 10, 30 and 60 the sum is 100. A point of 25 passes the
				// first entry (25 ≥ 10, leaving 15) and lands in the second (15 < 30). A rate-0
				// prize never wins, and if every candidate has rate 0 the result is 0.
				int iDrawPoint = Random.Range(0, iRateSum);
				for (int i = 0; i < iIndex; i++)
				{
					if (iDrawPoint < sDrawRates[i])
					{
						iPrizeID = sDrawIDs[i];
						break;
					}
					iDrawPoint -= sDrawRates[i];
				}
			}
		}
		return iPrizeID;
	}



	void Awake()
	{
		if (sIsInitialize)
		{
			return;
		}

		sCountDirty = true;
		sDropEffect = DropEffect;
		sIDs        = new int[PrizeList.Length];
		sPrizes     = new Dictionary<int, PrizeParameters>();
		sDrawIDs    = new int[sIDs.Length];
		sDrawRates  = new int[sIDs.Length];

		for (int i = 0; i < PrizeList.Length; i++)
		{
			PrizeParameters iPrize = PrizeList[i];

			// These checks only log. For a duplicate ID, Dictionary.Add below throws
			// ArgumentException.
			if (iPrize.ID == 0)
			{
				Debug.LogError(string.Format("Prizes::Awake() : ID [{0}] is not allowed.", iPrize.ID));
			}
			if (sPrizes.ContainsKey(iPrize.ID))
			{
				Debug.LogError(string.Format("Prizes::Awake() : Duplicate the ID [{0}].", iPrize.ID));
			}

			sIDs[i] = iPrize.ID;
			sPrizes.Add(iPrize.ID, iPrize);
		}

		// The tables are static, so they survive scene loads and later instances keep the first
		// instance's list.
		sIsInitialize = true;
	}

	void Update()
	{
		if (!sIsInitialize)
		{
			return;
		}

		if (sCountDirty)
		{
			// Starts by assuming everything is collected, then clears the flag if any registered
			// prize has a count of 0.
			GameState.Set(GameState.ALL_COLLECTED, true);
			for(int i=0; i<sIDs.Length; i++)
			{
				if (GetCount(sIDs[i]) == 0)
				{
					GameState.Set(GameState.ALL_COLLECTED, false);
				}
			}
			sCountDirty = false;
		}
	}

	public void LoadTexture()
	{
		PrizeParameters iPrize = null;
		
		for(int i=0; i<PrizeList.Length; i++)
		{
			// This loop visits IDs 1 through PrizeList.Length; IDs outside that range are not
			// visited here.
			iPrize = GetParameters(i + 1);
			if (iPrize == null)
			{
				continue;
			}
			if (!IsCollected(i+1))
			{
				continue;
			}
			if (iPrize.LoadTextureFlg)
			{
				continue;
			}

			// Three consecutive prizes share one explanation texture. Index 4 (prize 5) gives
			// 4/3+1 = 2, so it loads "Prize/Explanation_002". The name and prize textures use the
			// ID padded to three digits.
			string iPath = "Prize/Explanation_" + string.Format("{0:D3}", i / 3 + 1);
			iPrize.ExplanationTexture = Resources.Load(iPath) as Texture2D;
			iPath = "Prize/Name_" + string.Format("{0:D3}", i + 1);
            iPrize.NameTexture = Resources.Load(iPath) as Texture2D;
            iPath = "Prize/Prize_" + string.Format("{0:D3}", i + 1);
            iPrize.Texture = Resources.Load(iPath) as Texture2D;
            iPrize.LoadTextureFlg = true;
            iPrize.PrizeLoadTextureFlg = true;
		}
	}

public void LoadTexture(int PrizeID)
{
	PrizeParameters iPrize = GetParameters(PrizeID);
	if (iPrize == null)
	{
		return;
	}
	
	if (iPrize.PrizeLoadTextureFlg)
	{
		return;
	}

	// For example, ID 7 gives "Prize/Prize_007".
	string iPath = "Prize/Prize_" + string.Format("{0:D3}", PrizeID);
	iPrize.Texture = Resources.Load(iPath) as Texture2D;
	// The flag stays false when the load fails, so a later call tries again.
	if (iPrize.Texture == null)
	{
		return;
	}
	iPrize.PrizeLoadTextureFlg = true;
}

}
