/*
 * Runs the counter bear as a string-named state machine: Update calls the method named Update_
 * plus the current state through SendMessage, and ChangeState sets the state and plays its clip.
 * From Wait it first collects broken RepairObjects and installs them one per RepairSeconds,
 * otherwise refills empty normal-zone shelves and hands out pending presents. Charge, Present and
 * Return go back to Wait when their clip ends, and Escape leads to Away, which lasts while a quest
 * or snap shooting runs. Start must find the Coin object and the tagged scenery before the first
 * state runs.
 */
using UnityEngine;
using System.Collections.Generic;

//!< カウンターのクマ：コインを弾に替える、クエスト中は退場、壊れた背景の修理、プレゼント
public class Bear : MonoBehaviour
{
	public int   BulletsPerCoin = 30;		//!< コイン1枚で込める弾数
	public float RepairSeconds  = 1.0f;		//!< 1つ直すのにかかる秒数

	// 現在の状態
	private string   mState = null;
	// 修理中かどうか
	private bool     mIsRepairMode = false;
	// 直す順番に並べた修理対象
	private List<RepairObject> mRepairs = new List<RepairObject>();
	private float    mRepairSeconds = 0.0f;
	// 渡していないプレゼントの数
	private int      mPresentCount = 0;
	// コインの表示
	private PlayCoin mPlayCoin = null;
	// シーンの背景と棚（探しておく）
	private RepairObject[]   mRepairObjects = null;
	private PrizeGenerator[] mPrizeGenerators = null;

	public string GetState()
	{
		return mState;
	}

	public bool IsRepairMode()
	{
		return mIsRepairMode;
	}

	/// <summary>
	/// コインを弾に替えられるか
	/// </summary>
	public bool IsChargeableBullets()
	{
		// True only while waiting and not repairing, with at least one coin and an empty
		// cartridge, so a coin is spent only once every bullet is used.
		return mState == "Wait" && !mIsRepairMode && PlayCoin.Get() > 0 && Cartridge.GetBulletCount() == 0;
	}

	/// <summary>
	/// コイン1枚を弾に替える
	/// </summary>
	public void ChargeBullets()
	{
		if (!IsChargeableBullets())
		{
			return;
		}
		PlayCoin.Add(-1);
		Cartridge.AddBulletCount(BulletsPerCoin);
		mPlayCoin.OnChargeBullets();
		Sounds.Play(Sounds.SE_PASSING_COIN);
		ChangeState("Charge", "Bear_Charge");
	}

	/// <summary>
	/// プレイヤーが撃ち始めたので待機のポーズに戻る
	/// </summary>
	public void ToWait()
	{
		if (mState == "Charge" || mState == "Present")
		{
			ChangeState("Wait", "Bear_Wait");
		}
	}

	/// <summary>
	/// クエストやスナップシューティングの間は退場する
	/// </summary>
	public void Escape()
	{
		ChangeState("Escape", "Bear_Escape");
	}

	public void AddPresent(int iCount)
	{
		mPresentCount += iCount;
	}

	void Awake()
	{
		mState = null;
		mIsRepairMode = false;
		mPresentCount = 0;
	}

	void Start()
	{
		mPlayCoin = GameObject.Find("Coin").GetComponent<PlayCoin>();
		mRepairObjects = FindComponents<RepairObject>("RepairObject");
		mPrizeGenerators = FindComponents<PrizeGenerator>("PrizeGenerator");
		ChangeState("Wait", "Bear_Wait");
	}

	void Update()
	{
		if (mState != null)
		{
			// A state string with no matching Update_ method makes SendMessage report a missing
			// receiver every frame.
			SendMessage("Update_" + mState);
		}
	}

	void ChangeState(string iState, string iClip)
	{
		mState = iState;
		animation.Play(iClip);
	}

	void Update_Wait()
	{
		// 壊れた背景があれば回収して修理を始める
		for (int i = 0; i < mRepairObjects.Length; i++)
		{
			if (mRepairObjects[i].IsBroken() && !mRepairs.Contains(mRepairObjects[i]))
			{
				mRepairObjects[i].Recovery();
				mRepairs.Add(mRepairObjects[i]);
			}
		}
		if (mRepairs.Count > 0)
		{
			// Ascending by GetPriority, so the lowest value is installed first: priorities 3, 1, 2
			// are repaired in the order 1, 2, 3.
			mRepairs.Sort((a, b) => a.GetPriority().CompareTo(b.GetPriority()));
			mIsRepairMode = true;
			mRepairSeconds = 0.0f;
			ChangeState("Repair", "Bear_Repair");
			// Returning here puts off shelf refills and presents until the whole repair queue is
			// done.
			return;
		}

		// 景品が無くなった棚に補充する（スペシャルゾーンの棚は SpecialZone が受け持つ）
		for (int i = 0; i < mPrizeGenerators.Length; i++)
		{
			if (mPrizeGenerators[i].Zone == PrizeParameters.EAppearanceZone.NORMAL && !mPrizeGenerators[i].IsPrize())
			{
				mPrizeGenerators[i].Generate();
			}
		}

		// プレゼントを渡す
		if (mPresentCount > 0)
		{
			// One present per pass through Wait: with a count of 3 the present clip plays three
			// times, back in Wait between each.
			mPresentCount--;
			ChangeState("Present", "Bear_Present");
		}
	}

	void Update_Charge()
	{
		BackToWait();
	}

	void Update_Present()
	{
		BackToWait();
	}

	void Update_Escape()
	{
		if (animation.isPlaying)
		{
			return;
		}
		// Away is set without a clip, so the escape pose holds until Update_Away plays the return
		// clip.
		mState = "Away";
	}

	void Update_Away()
	{
		if (GameState.Get(GameState.QUEST) || GameState.Get(GameState.SNAP_SHOOTING))
		{
			return;
		}
		ChangeState("Return", "Bear_Return");
	}

	void Update_Return()
	{
		BackToWait();
	}

	void Update_Repair()
	{
		// 優先度の順に1つずつ元に戻す
		mRepairSeconds += Time.deltaTime;
		// Example: RepairSeconds 1.0 with three queued objects takes about three seconds; time
		// past the limit is dropped when the timer resets.
		if (mRepairSeconds < RepairSeconds)
		{
			return;
		}
		mRepairSeconds = 0.0f;
		mRepairs[0].Install();
		mRepairs.RemoveAt(0);
		if (mRepairs.Count == 0)
		{
			mIsRepairMode = false;
			ChangeState("Wait", "Bear_Wait");
		}
	}

	void BackToWait()
	{
		if (animation.isPlaying)
		{
			return;
		}
		ChangeState("Wait", "Bear_Wait");
	}

	/// <summary>
	/// Tagged objects without a T component are skipped, so the array can be shorter than the
	/// tagged list.
	/// </summary>
	T[] FindComponents<T>(string iTag) where T : Component
	{
		GameObject[] objects = GameObject.FindGameObjectsWithTag(iTag);
		List<T> list = new List<T>();
		for (int i = 0; i < objects.Length; i++)
		{
			T component = objects[i].GetComponent<T>();
			if (component != null)
			{
				list.Add(component);
			}
		}
		return list.ToArray();
	}
}
