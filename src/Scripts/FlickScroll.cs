/*
 * A vertical counterpart of FlickRotation. It samples only the touch's y delta and keeps the
 * largest absolute delta of the last SamplingFrame touch frames as the velocity. Each frame it
 * sends OnScroll with the negated velocity to this GameObject's components, then decays the
 * velocity. It does not reject multi-touch.
 */
using UnityEngine;

public class FlickScroll : MonoBehaviour
{
	public bool Enable = true;
	public float DecayRate = 0.95f;
	public int SamplingFrame = 8;
	
	private float mVelocity;
	private float[] mSamples;
	private int mSampleIndex;
	
	public float GetVelocity()
	{
		return mVelocity;
	}
	
	public void Stop()
	{
		mVelocity = 0.0f;
		InitializeSamples();
	}
	
	private void CheckChangeSamplingFrame()
	{
		SamplingFrame = Mathf.Max(SamplingFrame, 1);
		
		if(mSamples == null || mSamples.Length != SamplingFrame)
		{
			mSamples = new float[SamplingFrame];
			InitializeSamples();
		}
	}
	
	private void InitializeSamples()
	{
		for(int i = 0; i < SamplingFrame; ++i)
		{
			mSamples[i] = 0.0f;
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
		
		if(aTouch.phase == TouchPhase.Began)
		{
			InitializeSamples();
		}
		else
		{
			float aDelta = aTouch.deltaPosition.y;
			// A sign reversal clears the buffer so the new direction takes over at once.
			if((aDelta > 0.0f && mVelocity < 0.0f) || (aDelta < 0.0f && mVelocity > 0.0f))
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
		mVelocity = 0.0f;
		mSamples = null;
		mSampleIndex = 0;
		
		CheckChangeSamplingFrame();
	}
	
	private void Update()
	{
		CheckChangeSamplingFrame();
		
		if(Enable)
		{
			if(Sampling())
			{
				mVelocity = 0.0f;
				for(int i = 0; i < mSamples.Length; ++i)
				{
					// Compares absolute values but keeps the sign. For example, 4 and -7 give -7.
					if(Mathf.Abs(mSamples[i]) > Mathf.Abs(mVelocity))
					{
						mVelocity = mSamples[i];
					}
				}
			}
		}
		else
		{
			// While disabled, the samples are cleared, but any remaining velocity still decays and
			// is sent.
			InitializeSamples();
		}
		
		if(mVelocity != 0.0f)
		{
			gameObject.SendMessage("OnScroll", -mVelocity);
			mVelocity *= DecayRate;
		}
	}
}
