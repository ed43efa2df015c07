/*
 * Serializable settings for each snap shooting level: time limit, rank, unlock level, coin reward
 * and cost, star time thresholds, and the generator/prize pairs to place before a run, all read by
 * SnapShootingManager.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SnapShootingParam
{
	public string RankName;							// ランクの名前
	public float  TimeOut = 0.0f;					// 最大時間
    public int    Rank = 0;                         // プレイランク
    public int    UnLockRank = 0;                   // 解禁レベル

	// ゲームごとの獲得コイン
	public int CoinGet = 0;
	// ゲーム費用
	public int CoinConsumption = 0;

	// スターの判定タイム
	public SnapShootingStarParam StarParam = null;
	// もとある駒の場所
	public SnapShootingSetParam[] SetParam = null;

	// ランクは他のゲームに合わせてここに書いておく(上から下へ)
	//隠しランクの仕様に対応するためにパワーランクとする。
    public enum RANK
    {
        SHO_KYU,            // 初級
        TYU_KYU,            // 中級
		JYO_KYU,			// 上級
		SYO_DAN,			// 初段
		NI_DAN,				// 二段
		SAN_DAN,			// 三段
		YON_DAN,			// 四段
		GO_DAN,				// 五段
		KING,			    // キング
		NUM,
    };
}

[System.Serializable]
public class SnapShootingSetParam
{
	/// <summary>
	/// new ZONE() is the enum's zero value, which matches no named member, since NONE is -1 and
	/// D_04 starts at 1.
	/// </summary>
	public SnapShootingSetParam.ZONE GeneratorID = new ZONE();	// 景品生成器のID
	public int                       PrizeID = 0;				// 景品ID

	public enum ZONE
	{
		// 景品生成機のID
		NONE = -1,
		/// <summary>
		/// Members are numbered from 1 so that casting to int matches PrizeGenerator.ID in the
		/// manager's placement and drop checks.
		/// </summary>
		D_04 = 1,
		D_03,
		D_06,
		D_05,
		D_02,
		D_01,
		U_06,
		U_05,
		U_04,
		U_03,
		U_02,
		U_01,

		NUM,
	}
}

[System.Serializable]
public class SnapShootingStarParam
{
	// クリア時のスター状態
	public float[] TimeStar = new float[(int)STAR.NUM];			// 何秒でどの色のスターにするか

	public enum STAR
	{
		NONE = -1,
		LIGHT = 0,
		MEDIUM,
		HEAVY,
		NUM,
	}
}
