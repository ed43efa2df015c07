/*
 * Holds at most one prize instance as a child of this spawn point. The prize ID comes from a
 * weighted draw in Prizes, from an explicit ID, or from the ID that GameManager stores for this
 * generator (Resume, which Awake calls). The private Generate writes its result back through
 * SetGeneratorPrizeID: the new ID on success, 0 for an unknown ID. Special-zone prizes are created
 * larger, parked far below and kinematic until ActivePrize drops them in. A removed prize is
 * parked the same way by OnDestroyPrize and is not destroyed.
 */
using UnityEngine;

public class PrizeGenerator : MonoBehaviour
{
	public const int ID_MIN   = 1;
	public const int ID_MAX   = 16;
	public int ID;
	public PrizeParameters.EAppearanceZone Zone;
	public Prizes cPrizes;
	private GameObject mPrize = null;




	/// <summary>
	/// 景品が存在しているか
	/// </summary>
	public bool IsPrize()
	{
		return (mPrize != null);
	}

	/// <summary>
	/// 取得可能な状態かどうか
	/// </summary>
	public bool IsPrizeActive()
	{
		if (!IsPrize())
		{
			return false;
		}
		// A kinematic rigidbody marks a prize that is parked (special or recycled), so only a
		// prize driven by physics counts as obtainable.
		return !mPrize.rigidbody.isKinematic;
	}

	/// <summary>
	/// 景品を取得可能な状態にする
	/// </summary>
	public void ActivePrize()
	{
		if (!IsPrize())
		{
			return;
		}
		// The prize is moved from the parking spot back to the generator's origin before physics
		// takes over.
		mPrize.transform.localPosition = Vector3.zero;
		mPrize.rigidbody.isKinematic   = false;
	}

	/// <summary>
	/// 生成する
	/// </summary>
	public void Generate()
	{
		if (IsPrize())
		{
			return;
		}
		// DrawPrizeID returns 0 when no candidate exists. Prizes reports ID 0 as not allowed, so
		// this normally leaves mPrize null and stores 0 for this generator.
		mPrize = Generate(Prizes.DrawPrizeID(Zone));

		if (mPrize == null)
		{
			return;
		}
	}

	public bool GenerateID(int iPrizeID)
	{
		if (IsPrize())
		{
			return false;
		}
		mPrize = Generate(iPrizeID);

		if (mPrize == null)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 確定チャレンジ用に生成する。
	/// 配置済みのものがある場合は上書き。
	/// </summary>
	public void GenerateSpecialForce()
	{
		if (IsPrize())
		{
			// Object.Destroy takes effect at the end of the frame, while mPrize is reassigned
			// immediately.
			Object.Destroy(mPrize);
		}
		mPrize = Generate(Prizes.DrawPrizeID(PrizeParameters.EAppearanceZone.SPECIAL));
	}
	
	void Awake()
	{
		mPrize = null;
		// Restores the ID that GameManager holds for this generator. An unknown ID, such as 0,
		// leaves the slot empty.
		Resume();
	}

	private GameObject Generate(int iPrizeID)
	{
		PrizeParameters iParameters = Prizes.GetParameters(iPrizeID);
		if (iParameters == null)
		{
			cPrizes.LoadTexture(iPrizeID);
			GameManager.SetGeneratorPrizeID(ID, 0);
			return null;
		}

		// 配置位置と拡大率を決定
		bool iIsSpecialForce = (Zone == PrizeParameters.EAppearanceZone.SPECIAL);
		float iScale = 1.0f;
		if (iIsSpecialForce)
		{
			iScale = 1.5f;
		}

		// 景品を生成
		Transform iObject = iParameters.Prize;
		Transform iPrize = Instantiate(iObject, Vector3.zero, Quaternion.identity) as Transform;
		iPrize.parent                 = this.transform;
		iPrize.localPosition          = Vector3.zero;
		iPrize.localRotation          = iObject.localRotation;
		iPrize.localScale             = iObject.localScale * iScale;
		iPrize.GetComponent<Prize>().Setup(ID, iPrizeID, iIsSpecialForce);
		if (iIsSpecialForce)
		{
			// Special prizes start 10000 units below and kinematic, and stay out of play until
			// ActivePrize is called.
			iPrize.localPosition   = Vector3.down * 10000.0f;
			iPrize.rigidbody.isKinematic = true;
		}

		GameManager.SetGeneratorPrizeID(ID, iPrizeID);
		cPrizes.LoadTexture(iPrizeID);
		return iPrize.gameObject;
	}

	/// <summary>
	/// 景品が削除された通知を受ける。
	/// </summary>
	private void OnDestroyPrize()
	{
		// 削除された景品の情報を保存
		int iID = mPrize.GetComponent<Prize>().GetID();

		// 景品を削除
		mPrize.GetComponent<Prize>().Recycle();
		// The instance is kept rather than destroyed. It is parked 10000 units below with its
		// prefab rotation and made kinematic, so IsPrize stays true while IsPrizeActive returns
		// false.
		mPrize.transform.localPosition = Vector3.down * 10000.0f;
		mPrize.transform.localRotation = Prizes.GetParameters(iID).Prize.localRotation;
		mPrize.rigidbody.isKinematic   = true;
	}

	/// <summary>
	/// 現在の景品を削除する
	/// </summary>
	public void Release()
	{
		if (mPrize != null)
		{
			Destroy(mPrize);
		}
		mPrize = null;
	}

	public void Resume()
	{
		if (mPrize != null)
		{
			Destroy(mPrize);
		}
		// Replaces any current instance with one for the stored ID.
		mPrize = Generate(GameManager.GetGeneratorPrizeID(ID));
	}

	/// <summary>
	/// 景品を取得
	/// </summary>
	public Prize GetPrize()
	{
		if (mPrize == null)
		{
			return null;
		}
		return mPrize.GetComponent<Prize>();
	}

}
