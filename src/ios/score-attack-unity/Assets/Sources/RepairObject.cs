/*
 * A scenery piece that can be knocked loose and later restored. Awake records its local pose.
 * Break, or a collision with a "Background" object, marks it broken; Recovery turns physics off
 * and hides it; Install puts it back at the recorded pose and shows it again.
 */
using UnityEngine;

public class RepairObject : MonoBehaviour
{
	private Vector3 mPosition;
	private Quaternion mRotation;
	private int       mPriority;
	private bool      mIsBroken;

	public Vector3 GetPosition()
	{
		return mPosition;
	}

	public int GetPriority()
	{
		return mPriority;
	}

	public bool IsBroken()
	{
		return mIsBroken;
	}

	/// <summary>
	/// 物理挙動を開始する
	/// </summary>
	public void Break()
	{
		rigidbody.isKinematic = false;
		mIsBroken = true;
	}

	/// <summary>
	/// 物理挙動を見えないところで行う
	/// </summary>
	public void Recovery()
	{
		rigidbody.isKinematic = true;
		collider.enabled      = false;
		renderer.enabled      = false;
	}

	/// <summary>
	/// 本来の位置と角度に補正して表示する
	/// </summary>
	public void Install()
	{
		transform.localPosition  = mPosition;
		transform.localRotation  = mRotation;
		collider.enabled         = true;
		renderer.enabled         = true;
		// Install does not change isKinematic, so the rigidbody stays as Recovery left it.
		mIsBroken                = false;
	}



	void Awake()
	{
		mPosition = transform.localPosition;
		mRotation = transform.localRotation;
		// The priority is the starting local height truncated toward zero, so 2.7 gives 2 and -0.5
		// gives 0.
		mPriority = (int)mPosition.y;
		mIsBroken = false;
	}

	void OnCollisionEnter(Collision iCollision)
	{
		// 既に吹っ飛び中の場合は無視
		if (mIsBroken)
		{
			return;
		}

		// 回収中の場合は無視
		if (rigidbody.isKinematic)
		{
			return;
		}

		// 背景と衝突したら吹っ飛ぶ状態に移行する
		if (iCollision.gameObject.tag == "Background") 
		{
			mIsBroken = true;
		}
	}
}
