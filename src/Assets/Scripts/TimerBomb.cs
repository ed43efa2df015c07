/*
 * Cycles a GUI texture through Textures, advancing one frame and playing its sound each time the
 * interval passes on the wall clock. The interval is Duration, in milliseconds, and SetRate can
 * shorten it. A zero rate stops the cycle for good.
 */
using UnityEngine;
using System;

/// <summary>
/// 時限式爆弾.
/// </summary>
/// <remarks>
/// 時間計測は差分法
/// </remarks>
public class TimerBomb : MonoBehaviour
{
	public Texture[] Textures;
	public int TextureIndex;
	public float Duration;
	public bool Enabled = true;
	public float MinDuratin = 60;

	private bool mIsEnd;
	private float mDuration;
	private DateTime mStartTime;

	private void Start()
	{
		mStartTime = DateTime.Now;
		// A SetRate call made before Start is overwritten here.
		mDuration = Duration;
	}

	public void SetRate(float rate)
	{
		// The interval never drops below MinDuratin. With Duration 1000 and rate 0.02 it becomes
		// 60, not 20.
		mDuration = Duration * rate;
		if(mDuration < MinDuratin)
		{
			mDuration = MinDuratin;
		}
		if(rate == 0)
		{
			mIsEnd = true;
		}
	}

	private void Update()
	{
		if(!Enabled) return;
		
		if(mIsEnd) return;
		
		if((DateTime.Now - mStartTime).TotalMilliseconds > mDuration )
		{
			// The texture at the current index is shown before the index advances, and the index
			// wraps to 0 after the last texture.
			guiTexture.texture = Textures[TextureIndex];
			
			TextureIndex++;

			mStartTime = DateTime.Now;
			if(GameManager.GetSEMute() == 0 && audio != null) audio.Play();
			
			if(TextureIndex >= Textures.Length)
			{
				TextureIndex = 0;
			}
		}
	}
}
