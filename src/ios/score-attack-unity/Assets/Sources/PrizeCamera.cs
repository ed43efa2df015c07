/*
 * Follows a falling prize with a camera rig. SetTarget snaps the rig to the target and turns on
 * two child cameras ("Up" and "Right") and every GUITexture tagged CameraFrame. Each frame, Update
 * moves the rig to the target's rigidbody center of mass and aims both cameras at it. The view
 * stays on while the target keeps falling more than one unit per frame, because each such drop
 * resets the elapsed time. After TARGET_SECONDS with no such drop, or once Release clears the
 * target, Update hides the cameras and frames. Start must run before SetTarget, because Start
 * caches the cameras and frames that SetTarget uses.
 */
using UnityEngine;

public class PrizeCamera : MonoBehaviour
{
	/// <summary>
	/// 目標の位置に到着する秒数
	/// </summary>
	private const float TARGET_SECONDS = 3.0f;

	/// <summary>
	/// カメラの位置
	/// </summary>
	private Transform mTransform = null;

	/// <summary>
	/// 引き出し
	/// </summary>
	private GUITexture[] mCameraFrames = null;

	/// <summary>
	/// 引き出しのピクセルオフセット
	/// </summary>
	private Rect[] mCameraFramePixelInsets = null;

	/// <summary>
	/// 上カメラ
	/// </summary>
	private Camera mUp = null;

	/// <summary>
	/// 右カメラ
	/// </summary>
	private Camera mRight = null;

	/// <summary>
	/// 現在のターゲット
	/// </summary>
	private Transform mTarget = null;

	/// <summary>
	/// ターゲットの位置に到着する秒数
	/// </summary>
	private float mTargetSeconds = 0.0f;

	/// <summary>
	/// 経過秒数
	/// </summary>
	private float mElapsedSeconds = 0.0f;

	/// <summary>
	/// 前回のターゲットの位置
	/// </summary>
	private Vector3 mPreviousTargetPosition = Vector3.zero;




	/// <summary>
	/// ターゲットを設定
	/// </summary>
	public void SetTarget(Transform iTarget)
	{
		// A target that is already being shown is kept, and a new one is ignored until Release or
		// the timeout in Update clears the current one.
		if (mTarget != null)
		{
			return;
		}

		mTarget = iTarget;
		mTargetSeconds = TARGET_SECONDS;
		mElapsedSeconds = 0.0f;
		mTransform.position = mTarget.position;
		mPreviousTargetPosition = mTarget.position;

		for (int i = 0; i < mCameraFrames.Length; i++)
		{
			mCameraFrames[i].enabled = true;
		}
		mUp.enabled = true;
		mRight.enabled = true;
	}

	/// <summary>
	/// ターゲットを解除
	/// </summary>
	public void Release(Transform iTarget)
	{
		// The target is cleared only when the given transform is the current one, so releasing any
		// other prize has no effect. Update then sees a null target and hides the view on its next
		// call.
		if (mTarget == iTarget)
		{
			mTarget = null;
		}
	}

	/// <summary>
	/// カメラの角度を調整
	/// </summary>
	private void UpdateCamera(Transform iCamera, Vector3 iTarget, Vector3 iUp)
	{
		iCamera.transform.LookAt(iTarget, iUp);
	}




	void Awake()
	{
		this.mTransform = null;
		this.mCameraFrames = null;
		this.mUp = null;
		this.mRight = null;
		this.mTarget = null;
		this.mTargetSeconds = 0.0f;
		this.mElapsedSeconds = 0.0f;
		this.mPreviousTargetPosition = Vector3.zero;
	}

	void Start()
	{
		// 自身のコンポーネントをキャッシュ
		this.mTransform = this.transform;
		foreach (Transform iCamera in mTransform)
		{
			if (iCamera.name == "Up")
			{
				this.mUp = iCamera.GetComponent<Camera>();
			}
			if (iCamera.name == "Right")
			{
				this.mRight = iCamera.GetComponent<Camera>();
			}
		}

		// 引き出しのコンポーネントをキャッシュ
		GameObject[] iFrames = GameObject.FindGameObjectsWithTag("CameraFrame");
		this.mCameraFrames = new GUITexture[iFrames.Length];
		this.mCameraFramePixelInsets = new Rect[iFrames.Length];
		for (int i = 0; i < iFrames.Length; i++)
		{
			this.mCameraFrames[i]            = iFrames[i].guiTexture;
			// The authored insets are stored so that Update converts from the same base values
			// every frame.
			this.mCameraFramePixelInsets[i]  = mCameraFrames[i].pixelInset;
		}
	}

	void Update()
	{
		// ちょっと無理やり
		if (mElapsedSeconds <= mTargetSeconds && mTarget == null)
		{
			// With no target, elapsed time is pushed past the limit so the branch below hides
			// everything in this same frame.
			mElapsedSeconds = mTargetSeconds + 1.0f;
		}

		// 到着している
		if (mElapsedSeconds > mTargetSeconds)
		{
			mTarget = null;

			for (int i = 0; i < mCameraFrames.Length; i++)
			{
				mCameraFrames[i].enabled = false;
			}
			mUp.enabled = false;
			mRight.enabled = false;
			return;
		}

		// モデルがカメラに迫ってきている場合位置を更新しビュー行列も更新する
		if (mTarget != null)
		{
			Vector3 iTargetPosition = mTarget.rigidbody.worldCenterOfMass;
			// A fall of more than 1 unit since the last frame restarts the window. For example, y
			// going from 5.0 to 3.5 resets it, while 5.0 to 4.5 does not.
			if ((iTargetPosition.y - mPreviousTargetPosition.y) < -1.0f)
			{	
				this.mElapsedSeconds = 0.0f;
			}
			// This stored position is also the look-at point for both cameras below.
			mPreviousTargetPosition = iTargetPosition;
			mTransform.position = iTargetPosition;
		}

		if (mUp.enabled)
		{
			// The "Up" camera uses world forward as its up vector and the "Right" camera uses
			// world up, so each turns toward the prize with a fixed roll.
			UpdateCamera(mUp.transform, mPreviousTargetPosition, Vector3.forward);
		}
		if (mRight.enabled)
		{
			UpdateCamera(mRight.transform, mPreviousTargetPosition, Vector3.up);
		}

		// 引き出しの位置を調整
		ResolutionAdjustment.CalculateScreenRate();
		for (int i = 0; i < mCameraFrames.Length; i++)
		{
			if (mCameraFrames[i].enabled)
			{
				// Each enabled frame's inset is reconverted from its Start value every frame, so
				// it follows changes in screen size.
				mCameraFrames[i].pixelInset = ResolutionAdjustment.Convert(mCameraFramePixelInsets[i]);
			}
		}

		// 経過秒数を更新
		this.mElapsedSeconds += Time.deltaTime;
	}
}
