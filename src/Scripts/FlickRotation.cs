/*
 * Turns one-finger drags into a rotation of this transform that keeps coasting after release. Each
 * Update records the touch delta in a ring buffer of SamplingFrame entries and takes the largest
 * delta as the velocity. It then rotates by that velocity and shrinks it by DecayRate.
 */
using UnityEngine;

public class FlickRotation : MonoBehaviour
{
	public bool Enable = true;
	public float Speed = 0.5f;
	public float DecayRate = 0.95f;
	public int SamplingFrame = 8;
	
	private Transform mTransform;
	private Vector2 mVelocity;
	private Vector2[] mSamples;
	private int mSampleIndex;
	
	public void Stop()
	{
		mVelocity = Vector2.zero;
		InitializeSamples();
	}
	
	/// <summary>
	/// Runs every Update, so a changed SamplingFrame (floored at 1) reallocates and clears the
	/// buffer.
	/// </summary>
	private void CheckChangeSamplingFrame()
	{
		SamplingFrame = Mathf.Max(SamplingFrame, 1);
		
		if(mSamples == null || mSamples.Length != SamplingFrame)
		{
			mSamples = new Vector2[SamplingFrame];
			InitializeSamples();
		}
	}
	
	private void InitializeSamples()
	{
		for(int i = 0; i < SamplingFrame; ++i)
		{
			mSamples[i] = Vector2.zero;
		}
		mSampleIndex = 0;
	}
	
	private bool Sampling()
	{
		Common.CustomTouch aTouch;
		if(Common.GetTouch(out aTouch) == false)
		{
			return false;
		}
		
		// マルチタップの時は、フリックを無効にする
		if(Input.touchCount != 1)
		{
			return false;
		}
		
		if(aTouch.phase == TouchPhase.Began)
		{
			InitializeSamples();
		}
		else
		{
			Vector2 aDelta = aTouch.deltaPosition;
			// A delta against the current direction on either axis clears the buffer, so older
			// samples cannot outweigh the reversal.
			if((aDelta.x > 0.0f && mVelocity.x < 0.0f) || (aDelta.x < 0.0f && mVelocity.x > 0.0f) || (aDelta.y > 0.0f && mVelocity.y < 0.0f) || (aDelta.y < 0.0f && mVelocity.y > 0.0f))
			{
				InitializeSamples();
			}
			mSamples[mSampleIndex] = aDelta;
			if(++mSampleIndex >= SamplingFrame)
			{
				mSampleIndex = 0;
			}
		}
		
		return true;
	}
	
	private void Awake()
	{
		mTransform = null;
		mVelocity = Vector2.zero;
		mSamples = null;
		mSampleIndex = 0;
		
		CheckChangeSamplingFrame();
	}
	
	private void Start()
	{
		mTransform = transform;
	}
	
	private void Update()
	{
		CheckChangeSamplingFrame();
		
		if(Enable)
		{
			// Velocity is rebuilt only on frames with a touch; with no touch it keeps coasting.
			if(Sampling())
			{
				mVelocity = Vector2.zero;
				for(int i = 0; i < mSamples.Length; ++i)
				{
					// Picks the longest sample. For example, (3, 0) and (-1, 5) give (-1, 5),
					// since 26 > 9.
					if(mSamples[i].sqrMagnitude > mVelocity.sqrMagnitude)
					{
						mVelocity = mSamples[i];
					}
				}
			}
		}
		else
		{
			InitializeSamples();
		}
		
		if(mVelocity.sqrMagnitude != 0.0f)
		{
			// Y movement tilts around X and X movement turns around Y. Multiplying on the left
			// applies the turn in the parent's axes. At 0.95 decay, speed is about 0.36 of its
			// start after 20 frames.
			mTransform.localRotation = Quaternion.Euler(mVelocity.y * Speed, -mVelocity.x * Speed, 0.0f) * mTransform.localRotation;
			mVelocity *= DecayRate;
		}
	}
}
