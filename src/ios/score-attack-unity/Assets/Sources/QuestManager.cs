/*
 * Runs boss quests as a state machine keyed by strings. Update formats the remaining time and
 * calls Update_<mState> through SendMessage, so every state method's name must match a value
 * assigned to mState. The OnFire and OnDropPrize messages set mQuestIndex, which marks a quest as
 * waiting. StartQuest then runs through Start, AppearBoss, Explanation, Preparation and Quest,
 * ending in Clear or Failed, and both return to Check. Stages that play an effect object wait
 * until mTransform compares as null once that object is destroyed. Awake needs QuestTimeBackground
 * and QuestTimeFont to be assigned.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour
{
	public Transform  QuestStart;
	public Transform  QuestExplanation;
	public Transform  QuestReady;
	public Transform  QuestGo;
	public Transform  QuestClear;
	public Transform  QuestFailed;
	public Texture2D  QuestTimeBackground;
	public Quest[]    Quests;
	public Vector2    QuestTimeBackgroundPosition;
	public Rect       QuestTimeRect;
	public StageFont  QuestTimeFont;
	public Color      QuestTimeFontColor;

	// カーテン
	private Curtain   mCurtain = null;
	// プレイヤー
	private Player    mPlayer  = null;
	// クマ
	private Bear      mBear    = null;
	// ボス
	private Boss      mBoss    = null;
	// クエスト処理中の現在の状態
	private string    mState   = null;
	// 挑戦するクエストのインデックス
	private int       mQuestIndex = -1;
	// クエスト中かどうか
	private bool      mIsQuest    = false;

	// クエスト挑戦、準備で表示するオブジェクト
	private Transform mTransform = null;

	// クエストの制限時間の表示をするかどうか
	private bool      mIsTimeRender         = false;
	// クエストの残り時間
	private float     mTime                 = 0.0f;
	// クエストの残り時間の表示文字列
	private string    mQuestTime            = null;
	// クエストの残り時間の描画位置とサイズ
	private Rect      mQuestTimeBackgroundRect;
	// クエストの残り時間のスタイル
	private GUIStyle  mQuestTimeStyle;

	// 発射した弾数
	private int mFireCount   = 0;
	// 自分以外が取った景品数
	private int mPrizeCount  = 0;




	/// <summary>
	/// クエストを開始する
	/// </summary>
	public void StartQuest()
	{
		// This requires a quest index queued by OnFire, OnDropPrize or SetQuest.
		if (!IsWaitQuest())
		{
			return;
		}

		GameState.Set(GameState.QUEST, true);
		mCurtain.SetOpen(-1.0f);
		mTransform = CreateObject(QuestStart);
		mIsQuest   = true;
		mFireCount = 0;
		mPrizeCount= 0;

		// 他のBGMに関する情報を初期化してボスのBGMを再生する
		Sounds.PlayBGM("Boss");
		mState = "Start";
	}

	/// <summary>
	/// あるクエストへの挑戦待ちかどうか
	/// </summary>
	public bool IsWaitQuest()
	{
		// Stays true from the moment a quest is queued until Update_Failed clears it, including
		// the whole time the quest runs.
		return !(mQuestIndex == -1);
	}

	/// <summary>
	/// クエスト中かどうか
	/// </summary>
	public bool IsQuest()
	{
		return mIsQuest;
	}



	void Awake()
	{
		this.mCurtain             = null;
		this.mPlayer              = null;
		this.mBear                = null;
		this.mBoss                = null;
		this.mState               = null;
		this.mQuestIndex          = -1;
		this.mIsQuest             = false;
		this.mTransform           = null;
		this.mIsTimeRender        = false;
		this.mTime                = 0.0f;
		this.mQuestTime           = null;
		this.mFireCount           = 0;
		this.mPrizeCount          = 0;
		mQuestTimeBackgroundRect.x      = QuestTimeBackgroundPosition.x;
		mQuestTimeBackgroundRect.y      = QuestTimeBackgroundPosition.y;
		mQuestTimeBackgroundRect.width  = QuestTimeBackground.width;
		mQuestTimeBackgroundRect.height = QuestTimeBackground.height;
		QuestTimeFont.IsChanged();
		mQuestTimeStyle = new GUIStyle();
		mQuestTimeStyle.font         = QuestTimeFont.GetCurrent();
		mQuestTimeStyle.normal.textColor     = QuestTimeFontColor;
		mQuestTimeStyle.alignment    = TextAnchor.MiddleRight;
	}

	void Start()
	{
		GameObject[] iCurtains = GameObject.FindGameObjectsWithTag("Curtain");
		for (int i = 0; i < iCurtains.Length; i++)
		{
			if (iCurtains[i].name == "Curtain_Quest")
			{
				mCurtain = iCurtains[i].GetComponent<Curtain>();
				break;
			}
		}
		mPlayer       = GameObject.FindWithTag("Player").GetComponent<Player>();
		mBear         = GameObject.FindWithTag("Bear").GetComponent<Bear>();
		mBoss         = this.GetComponentInChildren<Boss>();
		mState        = "Check";
	}

	void Update()
	{
		// ウィンドウの差分値を取得
		ResolutionAdjustment.CalculateScreenRate();

		// クエストの残り時間を秒数で更新
		if (mIsTimeRender)
		{
			// The time is shown as seconds and hundredths, with minutes added when there is at
			// least one. For example, 75.5 s gives 7550 hundredths, which is 1 minute, 15 s and
			// 50, shown as "1:15:50". 9.5 s is shown as "9:50".
			int iCenti = (int)(mTime*100);
			int iSec   = iCenti / 100;
			int iMin   = iSec  / 60;
			iSec       = iSec  % 60;
			iCenti     = iCenti% 100;
			if (iMin > 0)
			{
				mQuestTime = string.Format("{0}:{1:00}:{2:00}", iMin, iSec, iCenti);
			}
			else
			{
				mQuestTime = string.Format("{0}:{1:00}", iSec, iCenti);
			}
		}
		else
		{
			mQuestTime = null;
		}

		if (mState != null)
		{
			// States are dispatched by method name, so renaming an Update_ method means changing
			// the strings assigned to mState.
			base.SendMessage("Update_" + mState);
		}
	}

	void Update_Check()
	{
	}
	
	void Update_Start()
	{
		// クエスト開始演出を再生中は待つ
		if (mTransform != null)
		{
			return;
		}

		// ボスを登場させる
		mTime = Quests[mQuestIndex].Time;
		mIsTimeRender = true;
		mBoss.Appear();
		mState = "AppearBoss";
	}

	void Update_AppearBoss()
	{
		// ボスが登場したら次の処理に進む
		if (!mBoss.IsWait())
		{
			return;
		}

		// クエスト解説を再生
		mTransform = CreateObject(QuestExplanation);
		mState     = "Explanation";
	}

	void Update_Explanation()
	{
		// クエスト解説を再生中は待つ
		if (mTransform != null)
		{
			return;
		}

		// クエスト準備開始演出を再生
		mTransform = CreateObject(QuestReady);
		// The boss starts moving together with the ready effect. Preparation waits for the boss
		// rather than the effect, and destroys the effect itself.
		mBoss.GoToQuestPosition();
		mState     = "Preparation";
	}

	void Update_Preparation()
	{
		// ボスが演出位置に移動したら次の処理に進む
		if (!mBoss.IsWait())
		{
			return;
		}
		Object.Destroy(mTransform.gameObject);
		mTransform = CreateObject(QuestGo);

		// クエスト挑戦開始
		mPlayer.SetUnlimited(true);
		mBoss.QuestStart(Quests[mQuestIndex].QuestSets);
		mState = "Quest";
	}

	void Update_Quest()
	{
		// クエストクリア済み
		if (mBoss.IsFinish())
		{
			mPlayer.SetUnlimited(false);
			mBoss.QuestFinish(true);
			mTransform = CreateObject(QuestClear);
			Sounds.PlayBGM(null);
			mState = "Clear";
		}
		// クエスト挑戦中
		else
		{
			mTime -= Time.deltaTime;
			// Once the timer drops below zero, it is clamped to 0 for display and the quest fails.
			if (mTime < 0)
			{
				mTime = 0;
				mPlayer.SetUnlimited(false);
				mBoss.QuestFinish(false);
				mTransform = CreateObject(QuestFailed);
				Sounds.PlayBGM(null);
				mState     = "Failed";
			}	
		}
	}

	void Update_Clear()
	{
		// クエスト終了演出が終わるまで待機
		if (mTransform != null)
		{
			return;
		}

		// クエスト成功演出
		Information iInformation = GameObject.FindWithTag("Information").GetComponent<Information>();
		PlayCoin.Add(Quests[mQuestIndex].Coin);

		// スペシャルアタックの種類と演出をクマに設定
		int     iType = SpecialBullet.DrawTypeID();
		SpecialBullet.SetCurrent(iType);
		iInformation.AddSpecial(iType);

		// プレゼントカウント増加。プレイヤーへの通知は通知に気づいた時点で受ける。
		mBear.AddPresent(1);

		// 失敗時と同じ処理
		Update_Failed();

		// 【AppStoreレビュー誘導】
		ShowGoReview();
	}

	/// <summary>
	/// 【AppStoreレビュー誘導】
	/// 法則的に特定条件を満たしたときに明示的にAppStoreレビューページへジャンプさせる
	/// （チャレンジモード達成演出）
	/// </summary>
	void ShowGoReview()
	{
		// すでに表示済だったら出さない
		const string key = "GoReview";
		// The prompt appears at most once while the "GoReview" pref is stored. It is shown on the
		// first clear at player level 20 or higher.
		int goReviewShow = PlayerPrefs.GetInt(key, 0);
		if (goReviewShow == 0)
		{
			// プレイヤーLvがしきい値以上なら出してBOOLを記録する
			if (PlayerLevel.Get() >= 20)
			{
				PlayerPrefs.SetInt(key, 1);
				Native.goReview();
			}
		}
	}

	void Update_Failed()
	{
		// クエスト終了演出が終わるまで待機
		if (mTransform != null)
		{
			return;
		}

		mQuestIndex    = -1;
		mIsQuest       = false;
		mIsTimeRender  = false;
		mCurtain.SetOpen(0.0f);
		GameState.Set(GameState.QUEST, false);

		mState = "Check";

		Sounds.PlayBGM("Normal");
	}

	void OnGUI()
	{
		if (mQuestTime != null)
		{
			CustomGUI.DrawTexture(mQuestTimeBackgroundRect, QuestTimeBackground);
			CustomGUI.Label(QuestTimeRect, mQuestTime, mQuestTimeStyle);
		}
	}




	/// <summary>
	/// 演出するオブジェクトを生成して初期化する
	/// </summary>
	private Transform CreateObject(Transform iOriginal)
	{
		return GameMain.CreateObject(iOriginal, iOriginal.position, iOriginal.rotation);
	}

	/// <summary>
	/// 弾が発射された際の通知を受ける
	/// </summary>
	private void OnFire()
	{
		mFireCount++;

		// The shot count keeps rising while a quest is queued or running, but no new quest is
		// chosen during that time.
		if (IsWaitQuest())
		{
			return;
		}

		// クエスト挑戦待ちの状態にしてクエスト開始演出を登録
		if (mFireCount - mPrizeCount > 50)
		{
			// GetBossIndex can return up to 8, so Quests needs at least nine entries.
			int     iBossIndex = GetBossIndex();
			Quest   iQuest     = Quests[iBossIndex];
			if (iQuest.Type != Quest.EType.FIRE_COUNT)
			{
				return;
			}

			mQuestIndex = iBossIndex;
		}
	}

	/// <summary>
	/// プレイヤーのレベルに合わせた課題ボスのインデックスを取得する
	/// </summary>
	private int GetBossIndex()
	{
		int iReturn = -1;

		int iLevel = PlayerLevel.Get();
		if (iLevel >= 1 && iLevel <= 25)
		{
			// Random.Range(int, int) excludes its upper bound, so levels 1–25 pick 0–2, 26–48 pick
			// 2–4, 49–76 pick 4–6, and 77 and up pick 6–8. Neighbouring bands share one index, and
			// a level below 1 gets 8.
			iReturn = Random.Range(0, 3);
		}
		else if (iLevel >= 26 && iLevel <= 48)
		{
			iReturn = Random.Range(2, 5);
		}
		else if (iLevel >= 49 && iLevel <= 76)
		{
			iReturn = Random.Range(4, 7);
		}
		else if (iLevel >= 77)
		{
			iReturn = Random.Range(6, 9);
		}
		else
		{
			iReturn = 8;
		}

		return iReturn;
	}

	/// <summary>
	/// プレイヤー以外が景品を取った際の通知を受ける
	/// </summary>
	private void OnDropPrize()
	{
		mPrizeCount++;

		if (IsWaitQuest())
		{
			return;
		}

		// 対象の課題が無いかチェック
		for (int i=0; i<Quests.Length; i++)
		{
			Quest iQuest = Quests[i];
			if (iQuest.Type != Quest.EType.GET_PRIZE_RATE)
			{
				continue;
			}

			// 抽選に通過していたらクエスト開始演出を登録
			if (Random.Range(0, 100) < iQuest.TypeParam)
			{
				mQuestIndex = i;
				break;
			}
		}
	}

	public void SetQuest(int iIndex)
	{
		// Only the upper bound is checked. Passing -1 stores the "no quest" value and clears the
		// queue.
		if (iIndex < Quests.Length)
		{
			mQuestIndex = iIndex;
		}
	}
}
