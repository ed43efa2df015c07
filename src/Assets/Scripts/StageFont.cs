/*
 * Chooses between two fonts by whether the screen is at least 480 pixels wide. GetCurrent reads
 * the width cached by the last IsChanged call, and IsChanged reports whether that side changed.
 */
using UnityEngine;

[System.Serializable]
public class StageFont
{
	public Font Under480;
	public Font Over480;
	
	private bool mIsOver;

	public bool IsChanged()
	{
		bool prev = mIsOver;
		mIsOver = Screen.width >= 480;
		return prev && !mIsOver || !prev && mIsOver;
	}
	
	public Font GetCurrent()
	{
		return mIsOver? Over480 : Under480;
	}
}
