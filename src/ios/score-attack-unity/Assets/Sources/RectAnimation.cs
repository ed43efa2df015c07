/*
 * Non-MonoBehaviour helper that linearly interpolates a Rect between a closed and an open
 * rectangle. The owner calls Initialize, sets both endpoints and the duration, then calls Update
 * every frame and reads GetRect.
 */
using UnityEngine;

public class RectAnimation
{
	private Rect  mRect;
	private Rect  mOpen;
	private Rect  mClose;
	private float mAnimationSeconds;
	private bool  mIsOpen;
	private bool  mIsAnimation;
	private float mElapsedSeconds;
	
	public RectAnimation()
	{
	}

	public void Initialize()
	{
		mRect.x   = 0;
		mRect.y   = 0;
		mRect.width  = 0;
		mRect.height = 0;
		mOpen     = mRect;
		mClose    = mRect;
		mAnimationSeconds = 0;
		mIsOpen  = false;
		mIsAnimation = false;
		mElapsedSeconds = 0;
	}

	public void SetOpen(Rect iRect)
	{
		// The visible rect jumps to the new value at once only when the state is already open.
		mOpen = iRect;
		if (mIsOpen)
		{
			mRect = iRect;
		}
	}

	public void SetClose(Rect iRect)
	{
		mClose = iRect;
		if (!mIsOpen)
		{
			mRect = iRect;
		}
	}

	public void SetAnimationSeconds(float iSeconds)
	{
		mAnimationSeconds = iSeconds;
	}

	public Rect GetRect()
	{
		return mRect;
	}

	public Rect GetOpen()
	{
		return mOpen;
	}

	public Rect GetClose()
	{
		return mClose;
	}

	public float GetAnimationSeconds()
	{
		return mAnimationSeconds;
	}

	public bool IsOpen()
	{
		return mIsOpen;
	}

	public bool IsAnimation()
	{
		return this.mIsAnimation;
	}

	public void Open()
	{
		SetState(true);
	}

	public void Close()
	{
		SetState(false);
	}

	public void Update()
	{
		if (!mIsAnimation)
		{
			return;
		}

		this.mElapsedSeconds += Time.deltaTime;
		// The source is the end opposite the current state, so progress runs from 0 at the source
		// to 1 at the target.
		Rect iSource = mIsOpen ? mClose : mOpen;
		Rect iTarget = mIsOpen ? mOpen  : mClose;
		if (mElapsedSeconds < mAnimationSeconds)
		{
			// For example, 0.25 s into a 1 s animation, a width going from 0 to 200 is 50. With a
			// duration of 0, the rect jumps to the target on the first Update.
			float iProgress = mElapsedSeconds / mAnimationSeconds;
			mRect.x      = iSource.x + (iTarget.x - iSource.x) * iProgress;
			mRect.y      = iSource.y + (iTarget.y - iSource.y) * iProgress;
			mRect.width  = iSource.width  + (iTarget.width  - iSource.width ) * iProgress;
			mRect.height = iSource.height + (iTarget.height - iSource.height) * iProgress;
		}
		else
		{
			this.mRect       = iTarget;
			this.mElapsedSeconds = 0;
			this.mIsAnimation    = false;
		}
	}

	private void SetState(bool iIsOpen)
	{
		if ((mIsOpen && iIsOpen) || (!mIsOpen && !iIsOpen))
		{
			return;
		}

		if (mIsAnimation)
		{
			// Reversing mid-animation mirrors the elapsed time. For example, 0.3 s into a 1 s
			// opening, closing resumes at 0.7 s, which is the same point the opening had reached.
			this.mElapsedSeconds = mAnimationSeconds - this.mElapsedSeconds;
		}
		this.mIsOpen             = iIsOpen;
		this.mIsAnimation        = true;
	}
}
