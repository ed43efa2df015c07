/*
 * Freezes every animation state on this object when WaitPoint runs, and resumes them at normal
 * speed after a touch both begins and ends while frozen.
 */
using UnityEngine;

public class TouchToNext : MonoBehaviour
{
	private bool mIsWaitPoint = false;
	private bool mIsTouch = false;
	private void WaitPoint()
	{
        foreach (AnimationState obj in animation)
		{
            obj.speed = 0.0f;
		}
		mIsWaitPoint = true;
	}
	private void Awake()
	{
		mIsWaitPoint = false;
		mIsTouch = false;
	}
	private void Update()
	{
		if(!mIsWaitPoint)
			return;
		Common.CustomTouch touch;
		if (Common.GetTouch(out touch))
		  {
		    if (touch.phase == TouchPhase.Began)
		    {
		    	mIsTouch = true;
			}
		    else if (touch.phase == TouchPhase.Ended)
		    {
		    	// The flag is only set during the wait, so a press that began before the freeze
		    	// cannot resume it.
		    	if(mIsTouch)
		    	{
		            foreach (AnimationState obj in animation)
		            {
		                obj.speed = 1.0f;
		            }
					mIsWaitPoint = false;
				}
		    	mIsTouch = false;
		    }
		  }
		 else
		 {
		 	mIsTouch = false;
		 }
	}
}
