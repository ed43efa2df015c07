/*
 * Runs a timed prize-dropping challenge as a state machine: each frame Update calls
 * SendMessage("Update_" + mState), and each state method sets the next state name. StartQuest
 * picks a level and sets the SNAP_SHOOTING game state. The states then save and clear the board,
 * place the level's prizes one per frame, show READY and GO, and time the run. The run ends when
 * every target generator is empty, the limit runs out or QuestDiscontinuation is called. The
 * result records time, stars and clear status, and the saved prizes are regenerated one per frame
 * before the state returns to "Check". mShootingIndex is -1 while idle.
 */
using UnityEngine;

public class SnapShootingManager : MonoBehaviour
{
	//外部設定
	// 演出用エフェクト
	public Transform QuestReady = null;
	public Transform QuestGo = null;
	public Transform QuestClear = null;
	public Transform QuestFailed = null;
	public Transform QuestTimerBomb = null;
	public Transform WhiteOut = null;
	public Transform SuccessParticle = null;

	// タイムフォントの位置
	public Rect QuestTimeRect = new Rect();
	public StageFont QuestTimeFont = null;
	public Color QuestTimeFontColor = new Color();

	//　解禁レベルをシェアから持ってくる。
	public int SnapShootingAppearanceLevel = 0;

	// スナップシューティングの情報
	public SnapShootingParam[] Param = null;

	//内部設定
	private Curtain mCurtain = null;				//スナップシューティングメニューカーテン
	private Player mPlayer = null;					// プレイヤー
	private Bear mBear = null;						// ベス
	private SpecialZone mSpecialZone = null;		//特別ゾーン
	private ShopReceiver mShopReceiver = null;
	/// <summary>
	/// Suffix of the Update_ method run each frame; it must match a method name exactly, and null
	/// stops dispatch.
	/// </summary>
	private string mState = null;					// やっていること
	/// <summary>
	/// Level index of the current run, or -1 when idle (set in Awake and Update_RedoUp); IsWaitShot
	/// reads it.
	/// </summary>
	private int mShootingIndex;						// ぷれー状態
	private bool mIsPlaying = false;				// プレイ中
	private Transform mTransform = null;			// 生成先tranceform
	private Transform mSuccessParticle = null;		// 成功時のpatricle
	private bool mIsTimeRender = false;				// ゲーム時間描画中
	/// <summary>
	/// Countdown for the READY display, set to 2 seconds in Update_Start2.
	/// </summary>
	private float mTimeWait = 0f;					// 各状態で使う時間
	private float mTime = 0f;						// ゲーム時間
	private float mTimeOut = 0f;					// 最大時間
	private bool mTimeStart = false;				// ゲーム時間を進める
	private string mQuestTime = null;				// 描画する時間

	// スタイル
	private GUIStyle mQuestTimeStyle = null;		//Quest残り時間
	private bool mStartEnable = false;
	// 現在のスナップシューティング
	private SnapShootingParam mSnapShootingParam = null;
	// スナップボタンに表示する文字
	private SnapShootingLabel mSnapShootingLabel = null;
	// スナップシューティング用確保
	private int mTempPrizeNum = 0;
	/// <summary>
	/// Parallel to mPrizeGenerators: slot i holds the prize ID and generator saved before a run, or
	/// -1 and null when nothing was saved there.
	/// </summary>
	private int[] mTempPrizeID = null;
	private PrizeGenerator[] mTempPrizeGenerator = null;
	private GameObject[] mPrizeGenerators = null;
	private bool mSnapMenu = false;				// スナップメニュー 存在確認
	private bool mSavePrizeFlg = false;			// 景品保存処理されたか
	/// <summary>
	/// Cursors that let SetTargetItem and RedoItem resume where they stopped, so placing and
	/// restoring spread over several frames.
	/// </summary>
	private int mSetItemIndex = 0;				// 誰まで配置したか
	private int mRedoItemIndex = 0;				// 誰まで戻したか
	/// <summary>
	/// Set only by QuestDiscontinuation during "Quest"; it ends the run as failed without the
	/// explosion effect.
	/// </summary>
	private bool mStopFlg = false;					// クリア不可能

	private SnapShootingButton mSnapShootingButton = null;	// スナップボタンの状態取得用

	private SnapShootingTimerBar mSnapShootingTimerBar = null;	// 残り時間
	private TimerBomb mTimerBomb = null;						// 残り時間

	private Transform mSnapShootingTimer = null;			// 残り時間の爆弾

	//
	// パブリック
	//

	// スタートOKかどうか
	public bool GetReady()
	{
		if (!mStartEnable)
		{
			return false;
		}
		return true;
	}

	// 準備開始
	public void StartQuest(int level)
	{
		// Ignored unless SetStartEnable was called and level indexes Param.
		if (!GetReady())
		{
			return;
		}

		// パラメータが正しいかどうか
		if (level < 0 || level >= Param.Length)
		{
			return;
		}

		// GAMETRACK送信
		Native.TrackPageView("/SS/" + level);

		// 未クリアなら
		if (GameManager.GetSnapShootingClear(level) == 0)
		{
			if (GameManager.GetSEMute() == 0 &&
				this.audio != null)
			{
				this.audio.Play();
			}

			// 個数減らす
			PlayCoin.Add(-1);
		}

		// べス調整
		mBear.Escape();

		// ゲーム一時停止
		GameState.Set(GameState.SNAP_SHOOTING, true);

		mCurtain.SetOpen(1.0f);
		mCurtain.SetStop(true);

		mSnapShootingButton.SetTexture(false);

		// 指定したレベルで始まる
		mShootingIndex = level;
		mSnapShootingParam = Param[mShootingIndex];
		mIsPlaying = true;
		mSetItemIndex = 0;
		mRedoItemIndex = 0;
		mStopFlg = false;

		mState = "Start";
		Sounds.PlayBGM("Boss");
		mSpecialZone.Close();

		// 今配置しているアイテムはドロップ不可能にする
		for (int i= 0; i < mPrizeGenerators.Length; ++i)
		{
			PrizeGenerator tmpGenerator = mPrizeGenerators[i].GetComponent<PrizeGenerator>();
			if (tmpGenerator)
			{
				Prize tmpPrize = tmpGenerator.GetPrize();
				if (tmpPrize)
				{
					tmpPrize.SetDropDisable(true);
				}
			}
		}
	}

	public void SetStartEnable()
	{
		mStartEnable = true;
	}

	public void SetStartDisable()
	{
		mStartEnable = false;
	}

	// スナップショットを待っているならtrue
	public bool IsWaitShot()
	{
		return (mShootingIndex != -1);
	}

	public bool IsPlaying()
	{
		return mIsPlaying;
	}


	/// <summary>
	/// For each uncleared level, stores its TimeOut as the recorded time, so the first clear under
	/// the limit counts as a new record in Update_Quest.
	/// </summary>
	void Awake()
	{
		mCurtain = null;
		mPlayer = null;
		mBear = null;
		mState = null;
		mShootingIndex = -1;
		mIsPlaying = false;
		mTransform = null;
		mIsTimeRender = false;
		mTimeStart = false;
		mTimeWait = 0.0f;
		mTime = 0.0f;
		mTimeOut = 0.0f;
		mQuestTime = null;
		mStartEnable = false;
		mSnapShootingParam = null;
		mPrizeGenerators = null;
		mSnapMenu = false;
		mSavePrizeFlg = false;
		mSetItemIndex = 0;
		mRedoItemIndex = 0;
		mStopFlg = false;

		QuestTimeFont.IsChanged();
		mQuestTimeStyle = new GUIStyle();
		mQuestTimeStyle.font = QuestTimeFont.GetCurrent();
		mQuestTimeStyle.normal.textColor = QuestTimeFontColor;
		mQuestTimeStyle.alignment = TextAnchor.MiddleRight;

		// 各レベルのタイムチェック
		for (int i = 0; i < Param.Length; ++i)
		{
			if (GameManager.GetSnapShootingClear(i) == 0)
			{
				GameManager.SetSnapShootingTime(i, Param[i].TimeOut);
			}
		}
	}


	/// <summary>
	/// Looks up scene objects by tag and name once; the temp arrays are sized to the generator
	/// count and filled with -1 and null.
	/// </summary>
	private void Start()
	{
		// カーテンをここで探しておく
		GameObject[] objects = GameObject.FindGameObjectsWithTag("Curtain");
		for (int i = 0; i < objects.Length; ++i)
		{
			if (objects[i].name == "Curtain_Quest")
			{
				mCurtain = objects[i].GetComponent<Curtain>();
				break;
			}
		}

		// 必要なやつを探しておく
		mPrizeGenerators = GameObject.FindGameObjectsWithTag("PrizeGenerator");

		// 保存用確保
		mTempPrizeNum = mPrizeGenerators.Length;
		mTempPrizeID = new int[mTempPrizeNum];
		mTempPrizeGenerator = new PrizeGenerator[mTempPrizeNum];
		for (int i = 0; i < mTempPrizeNum; ++i)
		{
			mTempPrizeID[i] = -1;
			mTempPrizeGenerator[i] = null;
		}

		// スナップボタンからフラグを取得するのに必要
		mSnapShootingButton = GameObject.Find("SnapShooting").GetComponent<SnapShootingButton>();
		// スナップボタンに文字を表示させるのに必要
		mSnapShootingLabel = GameObject.Find("SnapShootingLabel").GetComponent<SnapShootingLabel>();
		
		// 特殊焦点時にプレイヤーに触るので必要
		mPlayer = GameObject.FindWithTag("Player").GetComponent<Player>();
		mBear = GameObject.FindWithTag("Bear").GetComponent<Bear>();
		mSpecialZone = GameObject.FindWithTag("SpecialZone").GetComponent<SpecialZone>();

		mShopReceiver = GameObject.Find("ShopReceiver").GetComponent<ShopReceiver>();

		// 待機開始
		mState = "Check";
		// レベル解禁レベルに達していない場合使用不可
		if (PlayerLevel.Get() < SnapShootingAppearanceLevel)
		{
			mSnapShootingButton.SetDisable();
		}
	}

	void Update()
	{
		ExecShopMenu();

		ResolutionAdjustment.CalculateScreenRate();

		// 時間描画
		if (mIsTimeRender)
		{
			mQuestTime = GetTimeString(mTime);
			if (mSnapShootingTimer != null)
			{
				float rate = 1.0f - (mTime / mTimeOut);    // 失点量に対しどのくらいか
				
				mSnapShootingTimerBar.SetRate(rate);
				mTimerBomb.SetRate(rate);
				if(rate < 0.5f)
				{
					Sounds.SetBGMPitch(0.5f + (1.0f - rate));
				}
				GUIText txt = mSnapShootingTimer.GetComponentInChildren<GUIText>();
				txt.text = mQuestTime;
			}
		}
		else
		{
			mQuestTime = null;
		}

		// ステートの実行
		if (mState != null)
		{
			SendMessage("Update_" + mState);
		}
	}

	// 時間取得
	public string GetTimeString(float time)
	{
		// Truncates to hundredths, e.g. 75.456 gives 7545, which is 1 minute, 15 seconds and 45
		// hundredths, so "1:15:45"; 12.5 gives "12:50" with no minute field.
		string retTmp;
		int tmpTime = (int)(time * 100f);		// 小数表示に直して
		int tmpsecTime = tmpTime / 100;					// 秒数取得
		int tmpminTime = tmpsecTime / 60;				// 分数
		tmpsecTime = tmpsecTime % 60;					// 秒
		tmpTime = tmpTime % 100;
		if (tmpminTime > 0)
		{
			retTmp = string.Format("{0}:{1:00}:{2:00}", tmpminTime, tmpsecTime, tmpTime);
		}
		else
		{
			retTmp = string.Format("{0}:{1:00}", tmpsecTime, tmpTime);
		}

		
		return retTmp;

	}

		// 時間取得
	public string GetTimeStringMS(float time)
	{
		// Same split as GetTimeString, but at a minute or more it drops the hundredths (75.456
		// gives "1:15").
		string retTmp;
		int tmpTime = (int)(time * 100f);		// 小数表示に直して
		int tmpsecTime = tmpTime / 100;					// 秒数取得
		int tmpminTime = tmpsecTime / 60;				// 分数
		tmpsecTime = tmpsecTime % 60;					// 秒
		tmpTime = tmpTime % 100;
		if (tmpminTime > 0)
		{
			retTmp = string.Format("{0}:{1:00}", tmpminTime, tmpsecTime);
		}
		else
		{
			retTmp = string.Format("{0}:{1:00}", tmpsecTime, tmpTime);
		}

		
		return retTmp;

	}

	//
	// プライベート
	//

	// 待機状態
	void Update_Check()
	{
	}

	// 開始処理
	void Update_Start()
	{
		// Proceeds only when no effect object is held, mSpecialZone.IsClose() is false and the
		// curtain reports closed.
		if (mTransform != null)
		{
			return;
		}
		// 閉じるまで待つ
		if (mSpecialZone.IsClose())
		{
			return;
		}
		if (!mCurtain.CheckClose(true))
		{
			return;
		}

		// SaveItem must run before ReleaseItem, because it reads the prizes that ReleaseItem then
		// releases.
		mSpecialZone.ResetPrizes();
		// リデュー用保存
		SaveItem();
		// 誰もいなくする
		ReleaseItem();

		// タイマーの焦点作成
		mSnapShootingTimer = CreateObject(QuestTimerBomb);
		mSnapShootingTimerBar = mSnapShootingTimer.gameObject.GetComponentInChildren<SnapShootingTimerBar>();
		mTimerBomb = mSnapShootingTimer.gameObject.GetComponentInChildren<TimerBomb>();
		mState = "Start1";
	}

	// 配置状態
	void Update_Start1()
	{
		// SetTargetItem places at most one prize per frame; false means all entries are handled,
		// so the curtain is released.
		if (!SetTargetItem())
		{
			mCurtain.SetStop(false);
		    mState = "Start2";
		}
	}

	// 配置開始
	void Update_Start2()
	{
		if (!mCurtain.CheckCurtain(true))
		{
			return;
		}
		
		// READY lasts 2 seconds; the limit is copied from the level so the timer display has its
		// denominator.
		mTimeWait = 2.0f;
		mTime = 0.0f;
		mTimeOut = mSnapShootingParam.TimeOut;
		mIsTimeRender = true;

		mState = "OpenCurtain";
	}

	// カーテン展開状態
	void Update_OpenCurtain()
	{
		// READYを表示
		mState = "Preparation";
		// Lasts a single frame and only spawns READY.
		mTransform = CreateObject(QuestReady);
	}
	
	// 準備状態
	void Update_Preparation()
	{
		// READYの時間が終わったら
		mTimeWait -= Time.deltaTime;
		if (mTimeWait <= 0.0f)
		{
			// READYを削除してGOを表示
			Destroy(mTransform.gameObject);
			mTransform = CreateObject(QuestGo);
			// 時間計測開始
			mPlayer.SetSnapShooting(true);
			mTimeStart = true;
			mTimeWait = 0.0f;
			mState = "Quest";

			// 爆弾アニメーションスタート
			TimerBomb timerBomb = GameObject.Find("TimerBomb").GetComponent<TimerBomb>();
			timerBomb.Enabled = true;
		}
	}
	
	/// <summary>
	/// Drops are checked before time advances, so a clear on the frame the limit would pass still
	/// counts.
	/// </summary>
	void Update_Quest()
	{
		// 指定した景品をドロップしたか
		if (GetAllItemDrop())
		{
			// ゲームを終了する
			mTimeStart = false;

			// 前回のタイム取得
			float oldTime = GameManager.GetSnapShootingTime(mShootingIndex);
			// 現在のトータルタイム
			string oldString = GetTimeString(oldTime);
			// １位、２位、３位判定用のタイム
			string newString = GetTimeString(mTime);
			// ランキング更新したか
			bool newRecord = false;
			// クリアしたか
			bool isClear = false;
		
			// 現在のトータルタイムと描画するタイムが違う時は設定して良し
			if (oldTime > mTime && oldString != newString)
			{
				GameManager.SetSnapShootingTime(mShootingIndex, mTime);
				newRecord = true;

				int starLevel = GameManager.GetSnapShootingStar(mShootingIndex);
				// Checks each star index above the stored one up to 2; later indices overwrite
				// earlier ones, so the highest threshold met is kept.
				for (int i = starLevel + 1; i < 3; ++i)
				{
					if (Param[mShootingIndex].StarParam.TimeStar[i] >= mTime)
					{
						GameManager.SetSnapShootingStar(mShootingIndex, i) ;
					}
				}		
			}

			// Coins are given only on the first clear; the clear flag is written below, after this
			// check has read the old status.
			if (GameManager.GetSnapShootingClear(mShootingIndex) == 0)
			{
				// ゴール時の処理
				mShopReceiver.addCoin(mSnapShootingParam.CoinGet);
				isClear = true;
				
			}

			// First clear shows the clear banner, otherwise a new record shows the record banner;
			// a replay with neither spawns no effect.
			if (isClear)
			{
				mIsTimeRender = false;
				if (mSnapShootingTimer != null)
				{
					Destroy(mSnapShootingTimer.gameObject);
					mSnapShootingTimer = null;
				}
				
				mSuccessParticle = CreateObject(SuccessParticle);
				mTransform = CreateObject(QuestClear);
				SnapShootingClear clear = mTransform.gameObject.GetComponent<SnapShootingClear>();
				clear.SetClear(newString);
			}
			else if (newRecord)
			{
				mIsTimeRender = false;
				if (mSnapShootingTimer != null)
				{
					Destroy(mSnapShootingTimer.gameObject);
					mSnapShootingTimer = null;
				}
				
				mSuccessParticle = CreateObject(SuccessParticle);
				mTransform = CreateObject(QuestClear);
				SnapShootingClear clear = mTransform.gameObject.GetComponent<SnapShootingClear>();
				clear.SetNewRecord(newString);
			}

			GameManager.SetSnapShootingClear(mShootingIndex, 1);
			mPlayer.SetSnapShooting(false);
			Sounds.PlayBGM(null);
			mState = "Clear";
		}
		else if (mTimeStart)
		{
			// プレイ中
			mTime += Time.deltaTime;
			// mStopFlg fails the run directly; a timeout first shows WhiteOut and goes through
			// "Explosion".
			if (mTime > mTimeOut || mStopFlg)
			{
				// 時間切れかクリア不可能
				mTimeStart = false;
				mPlayer.SetSnapShooting(false);

				if (mStopFlg)
				{
					Sounds.PlayBGM(null);
					mState = "Failed";
				}
				else
				{
					// Clamped so the time held in mTime (and returned by GetClearTime) is exactly
					// the limit.
					mTime = mTimeOut;
					mTransform = CreateObject(WhiteOut);
					Sounds.PlayBGM(null);
					mState = "Explosion";
					
					if (mSnapShootingTimer != null)
					{
						Destroy(mSnapShootingTimer.gameObject);
						mSnapShootingTimer = null;
					}
				}
			}
		}
	}

	// クリア
	void Update_Clear()
	{
		// Waits until the clear effect object is gone, i.e. destroyed elsewhere.
		if (mTransform != null)
		{
			return;
		}
		mCurtain.SetOpen(1.0f);
		mCurtain.SetStop(true);
		mState = "Redo";
	}

	// 爆発
	void Update_Explosion()
	{
		// Once the WhiteOut object is gone, spawns the failed effect.
		if (mTransform == null)
		{
			mTransform = CreateObject(QuestFailed);
			mState = "Failed";
		}
	}

	// 失敗状態
	void Update_Failed()
	{
		if (mTransform != null)
		{
			return;
		}
		mCurtain.SetOpen(1.0f);
		mCurtain.SetStop(true);

		mState = "Redo";
	}

	// 戻す処理
	void Update_Redo()
	{
		// シャットを閉じるまで待つ
		if (!mCurtain.CheckClose(true))
		{
			return;
		}

		// タイマーの焦点破棄
		if (mSnapShootingTimer != null)
		{
			Destroy(mSnapShootingTimer.gameObject);
			mSnapShootingTimer = null;
		}

		// Successの演出を戻す
		if (mSuccessParticle != null)
		{
			ParticleFadeout fp = mSuccessParticle.gameObject.GetComponent<ParticleFadeout>();
			fp.StopEmit();
		}

		// 指定したのを空にする
		ReleaseTargetItem();
		mState = "RedoItem";
	}

	// かえす
	void Update_RedoItem()
	{
		// RedoItem restores one saved prize per frame and returns true after the last.
		if (!RedoItem())
		{
			return;
		}
		
		mCurtain.SetStop(false);
		mState = "RedoUp";
	}

	// 終了準備状態
	void Update_RedoUp()
	{
		// シャッターが開くまで待つ
		if (!mCurtain.CheckCurtain(true))
		{
			return;
		}

		// Restores idle state; mShootingIndex -1 makes IsWaitShot false.
		mSnapShootingButton.SetTexture(true);
		mSnapShootingLabel.SetSSLevels();

		Sounds.PlayBGM("Normal");
		GameState.Set(GameState.SNAP_SHOOTING, false);
		mShootingIndex = -1;
		mIsPlaying = false;
		mIsTimeRender = false;
		mTimeStart = false;
		
		mSetItemIndex = 0;
		mRedoItemIndex = 0;
		mState = "Check";
	}


	// スナップショート中断
	public void QuestDiscontinuation()
	{
		// Has an effect only during "Quest"; StartQuest clears the flag.
		if (mState == "Quest")
			mStopFlg = true;
	}


	// 演出先の作成
	Transform CreateObject(Transform iOriginal)
	{
		// Spawns a copy at the prefab's own position and rotation.
		return GameMain.CreateObject(iOriginal, iOriginal.position, iOriginal.rotation);
	}

	// 指定したレベルのパラメータを取得
	public SnapShootingParam GetParam(int level)
	{
		// Returns null for an out-of-range level.
		if (level < 0 || level >= Param.Length)
		{
			return null;
		}
		return Param[level];
	}

	// 今の景品を保存しておく
	void SaveItem()
	{
		// mSavePrizeFlg stays true until RedoItem finishes, for callers of GetSavePrize.
		mSavePrizeFlg = true;
		// リセット
		mTempPrizeNum = 0;
		mTempPrizeID = null;
		mTempPrizeGenerator = null;
		mTempPrizeNum = mPrizeGenerators.Length;
		// 保存用確保
		mTempPrizeID = new int[mTempPrizeNum];
		mTempPrizeGenerator = new PrizeGenerator[mTempPrizeNum];
		for (int i = 0; i < mTempPrizeNum; ++i)
		{
			mTempPrizeID[i] = -1;
			mTempPrizeGenerator[i] = null;
		}

		// 配置する生成機を探す
		for (int i = 0; i < mTempPrizeNum; i++)
		{
			PrizeGenerator generator = mPrizeGenerators[i].GetComponent<PrizeGenerator>();
			
			// 上空のも消す
			
			// 景品を配置していないなら
			if (!generator.IsPrizeActive())
			{
				continue;
			}

			// 景品取得して生成機からみた子供を取得
			Transform tmp = generator.transform.GetChild(0);
			if (tmp != null)
			{
				Prize prize = (Prize)tmp.gameObject.GetComponent("Prize");
				// 落ちていないなら
				if (!prize.IsDrop())
				{
					mTempPrizeID[i] = prize.GetID();
					mTempPrizeGenerator[i] = generator;
				}
			}
		}
	}

	// 景品を削除
	void ReleaseItem()
	{
		// 配置する生成機を探す
		for (int i = 0; i < mTempPrizeNum; i++)
		{
			// Releases only generators that had a saved prize.
			if (mTempPrizeGenerator[i] != null)
			{
				mTempPrizeGenerator[i].Release();
			}
		}
	}

	// 指定したゾーンのみのリリア
	void ReleaseTargetItem()
	{
		// 配置する生成機を探す
		for (int i= 0; i < mPrizeGenerators.Length; ++i)
		{
			PrizeGenerator generator = mPrizeGenerators[i].GetComponent<PrizeGenerator>();

			if (generator.Zone != PrizeParameters.EAppearanceZone.NORMAL)
			{
				continue;
			}
			generator.Release();
		}
	}

	// 景品を配置する
	bool SetTargetItem()
	{
		// The cursor advances before the search, so an entry with no matching generator is skipped
		// in the same call. One match returns true even if GenerateID fails. Three matching
		// entries give true, true, true, then false.
		for (int i = mSetItemIndex; i < mSnapShootingParam.SetParam.Length; ++i)
		{
			mSetItemIndex ++;
			// 配置する生成機を探す
			for (int g = 0; g < mPrizeGenerators.Length; g++)
			{
				PrizeGenerator generator = mPrizeGenerators[g].GetComponent<PrizeGenerator>();
			
				if (generator.Zone != PrizeParameters.EAppearanceZone.NORMAL)
				{
					continue;
				}
				
				// 配置する生成機が見つかったら
				if (generator.ID == (int)mSnapShootingParam.SetParam[i].GeneratorID)
				{
					// 景品配置
					if (generator.GenerateID(mSnapShootingParam.SetParam[i].PrizeID))
					{
						Prize generateItem = generator.GetPrize();
						// ドロップを不可能にする
						generateItem.SetDropDisable(true);
					}
					return true;
				}
			}
		}
		return false;
	}

	// 景品を戻す
	bool RedoItem()
	{
		// Empty slots are skipped within one call; the cursor makes the next call resume after the
		// restored slot.
		for (int i = mRedoItemIndex; i < mTempPrizeNum; ++i)
		{
			mRedoItemIndex++;
			if (mTempPrizeGenerator[i] != null)
			{
				mTempPrizeGenerator[i].GenerateID(mTempPrizeID[i]);

				return false;
			}
		}
		mSavePrizeFlg = false;
		return true;
	}

	// 目的の景品をすべて落としたかどうか
	bool GetAllItemDrop()
	{
		// For each entry, only the first NORMAL-zone generator with that ID is checked. An entry
		// with no match is ignored, and an empty SetParam returns true at once.
		bool exist = false;

		for (int i= 0; i < mSnapShootingParam.SetParam.Length; ++i)
		{
			for (int g = 0; g < mPrizeGenerators.Length; g++)
			{
				PrizeGenerator generator = mPrizeGenerators[g].GetComponent<PrizeGenerator>();

				if (generator.Zone != PrizeParameters.EAppearanceZone.NORMAL)
				{
					continue;
				}
				
				// 見つかったら
				if (generator.ID == (int)mSnapShootingParam.SetParam[i].GeneratorID)
				{
					// 配置しているなら
					if (generator.IsPrizeActive())
					{
						exist = true;
					}

					break;
				}
			}
		}

		// 誰かいる状態
		if (exist)
		{
			return false;
		}

		// 全てドロップした
		return true;
	}

	// ショップ状態を見て進化させる
	void ExecShopMenu()
	{
		// Until "PlayGuide" is gone, the button is disabled every frame. On the first frame it is
		// absent, the button is enabled and the check stops.
		if (!mSnapMenu)
		{
			GameObject objPGuide = GameObject.Find("PlayGuide");

			//　解禁レベルたっしたか
			if (!objPGuide)
			{
				mSnapMenu = true;
				Button menu = GameObject.Find("SnapShooting").GetComponent<Button>();
				if (menu)
				{
					// プレイ解禁段階ででき、トレーニング中はできない
					menu.OnEnable();
				}
			}

			//　トレーニング中はできない
			else
			{
				Button menu = GameObject.Find("SnapShooting").GetComponent<Button>();
				if (menu)
				{
					// トレーニング開始時はできなくする
					menu.OnDisable();
				}
			}
		}

		// レベル解禁レベルのチェック(使用可能状態にする)
		if (!mSnapShootingButton.Enabled && PlayerLevel.Get() >= SnapShootingAppearanceLevel)
		{
			mSnapShootingButton.SetEnable();
		}
	}

	// 景品を保存したかフラグの取得
	public bool GetSavePrize()
	{
		return mSavePrizeFlg;
	}

	// 保存している物の数
	public int GetTempPrizeNum()
	{
		return mTempPrizeNum;
	}

	// 保存している物のID
	public int[] GetTempPrizeID()
	{
		return mTempPrizeID;
	}

	// 保存している生成機
	public PrizeGenerator[] GetTempPrizeGenerator()
	{
		return mTempPrizeGenerator;
	}

	// クリアタイム取得
	public float GetClearTime()
	{
		// Elapsed run time, clamped to the limit on timeout.
		return mTime;
	}
}
