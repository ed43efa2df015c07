/*
 * Drives the quest boss through string-named states that Update dispatches by SendMessage to
 * Update_ methods. Appear and GoToQuestPosition play a clip and settle in Wait when it ends.
 * QuestStart runs the given QuestSets in order, each spawning a row of ShootTarget children whose
 * breaking, reported through OnBreakTarget, counts down to the next set. IsFinish turns true after
 * the last set, and QuestFinish removes leftover targets and plays the leave clip, after which the
 * boss returns to its starting position in Hide.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{
	// クエストセットごとの動き方
	public enum MoveType
	{
		STOP,      // 止まったまま
		SIDE,      // 左右に動く
		UP_DOWN,   // 上下に動く
	};

	// 的
	public Transform  Target;
	// 的を置く間隔
	public float      TargetSpan = 1.0f;
	// 動く幅
	public float      MoveWidth  = 2.0f;
	// 登場した位置
	public Vector3    AppearPosition;
	// クエストを行う位置
	public Vector3    QuestPosition;

	// 現在の状態
	private string     mState     = null;
	// 挑戦中のクエストセット
	private QuestSet[] mSets      = null;
	private int        mSetIndex  = 0;
	// 残っている的の数
	private int        mTargetCount = 0;
	// 動き始めてからの秒数
	private float      mMoveSeconds = 0.0f;
	// 出番を待つ位置
	private Vector3    mHidePosition;




	/// <summary>
	/// 登場する
	/// </summary>
	public void Appear()
	{
		transform.localPosition = AppearPosition;
		animation.Play("Boss_Appear");
		Sounds.Play(Sounds.SE_LANDING_BOSS);
		mState = "Appear";
	}

	/// <summary>
	/// 止まって待っているかどうか
	/// </summary>
	public bool IsWait()
	{
		return mState == "Wait";
	}

	/// <summary>
	/// クエストを行う位置へ移動する
	/// </summary>
	public void GoToQuestPosition()
	{
		animation.Play("Boss_Move");
		mState = "Move";
	}

	/// <summary>
	/// クエストセットを順に始める
	/// </summary>
	public void QuestStart(QuestSet[] iSets)
	{
		mSets     = iSets;
		mSetIndex = 0;
		StartSet();
		// Set after StartSet, so even when every set is empty and IsFinish is already true, the
		// state still becomes Quest.
		mState    = "Quest";
	}

	/// <summary>
	/// すべてのクエストセットをクリアしたか
	/// </summary>
	public bool IsFinish()
	{
		return mSets != null && mSetIndex >= mSets.Length;
	}

	/// <summary>
	/// クエストを終える（残った的を消して退場する）
	/// </summary>
	public void QuestFinish(bool iIsClear)
	{
		ShootTarget[] iTargets = GetComponentsInChildren<ShootTarget>();
		for (int i = 0; i < iTargets.Length; i++)
		{
			Destroy(iTargets[i].gameObject);
		}
		// Clearing mSets makes IsFinish false again until the next QuestStart.
		mSets = null;
		animation.Play("Boss_Leave");
		mState = "Leave";
	}




	void Awake()
	{
		mState        = "Hide";
		mHidePosition = transform.localPosition;
	}

	void Update()
	{
		if (mState != null)
		{
			SendMessage("Update_" + mState);
		}
	}

	void Update_Hide()
	{
	}

	void Update_Wait()
	{
	}

	void Update_Appear()
	{
		if (animation.isPlaying)
		{
			return;
		}
		mState = "Wait";
	}

	void Update_Move()
	{
		if (animation.isPlaying)
		{
			return;
		}
		transform.localPosition = QuestPosition;
		mState = "Wait";
	}

	void Update_Quest()
	{
		if (IsFinish())
		{
			return;
		}

		// セットの動き方で動く
		QuestSet iSet = mSets[mSetIndex];
		mMoveSeconds += Time.deltaTime;
		// The sine swings the offset between -MoveWidth and +MoveWidth at MoveSpeed; STOP stays at
		// QuestPosition.
		float iOffset = MoveWidth * Mathf.Sin(mMoveSeconds * iSet.MoveSpeed);
		Vector3 iPosition = QuestPosition;
		if (iSet.MoveType == MoveType.SIDE)
		{
			iPosition.x += iOffset;
		}
		else if (iSet.MoveType == MoveType.UP_DOWN)
		{
			iPosition.y += iOffset;
		}
		transform.localPosition = iPosition;
	}

	void Update_Leave()
	{
		if (animation.isPlaying)
		{
			return;
		}
		transform.localPosition = mHidePosition;
		mState = "Hide";
	}

	/// <summary>
	/// 現在のセットの的を持つ
	/// </summary>
	private void StartSet()
	{
		// The timer restarts for each set, so every set starts moving from QuestPosition.
		mMoveSeconds = 0.0f;
		if (IsFinish())
		{
			return;
		}
		mTargetCount = mSets[mSetIndex].TargetCount;
		for (int i = 0; i < mTargetCount; i++)
		{
			// Targets are centred on the boss: 3 targets with TargetSpan 1.0 get x offsets -1, 0
			// and 1.
			Vector3 iOffset = new Vector3((i - (mTargetCount - 1) * 0.5f) * TargetSpan, 0.0f, 0.0f);
			Transform iTarget = GameMain.CreateObject(Target, transform.position + iOffset, Quaternion.identity);
			iTarget.parent = transform;
			iTarget.GetComponent<ShootTarget>().SetParent(transform, iOffset);
		}
		if (mTargetCount == 0)
		{
			// An empty set counts as cleared at once; OnBreakTarget then starts the next set,
			// recursing through any run of empty sets.
			OnBreakTarget();
		}
	}

	/// <summary>
	/// 的が壊された通知を受ける
	/// </summary>
	private void OnBreakTarget()
	{
		// Keeps the count from going below zero when called for an empty set.
		if (mTargetCount > 0)
		{
			mTargetCount--;
		}
		if (mTargetCount > 0)
		{
			return;
		}
		// 次のセットへ
		mSetIndex++;
		StartSet();
	}
}
