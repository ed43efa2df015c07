/*
 * Slides this object along MoveDirection from its default position in response to vertical touch
 * drags. Update turns the drag distance into a clamped target offset, eases the current offset
 * toward it with Common.RateMoveValue, and writes the position every frame. Dragging works only
 * after help has been read or SetAllowZoom has been called.
 */
using System;
using UnityEngine;

public class ObjectSlider : MonoBehaviour
{
    // Parameter
    public bool    Enable          = true;
    public Vector2 SlideDirection  = new Vector2( 0.0f, 1.0f );
    public Vector3 MoveDirection   = Vector3.forward;
    public float   MoveMax         = 100.0f;
	public float   MoveMaxInQuest;
    public float   MoveMin;
    public float   InterpolationRate = 1.0f;
    public bool    KeepDefaultPosition = true;
    public Vector3 DefaultPosition;
   
    public float   MoveScreenMax     = 800.0f;
    public float   MoveScreenMin;
    public float   MoveVolume        = 1.0f;
    
	bool  mAllowZoom;
    Transform mTransform;

    bool  mIsMoving;
    float mPreviousPosition;
    
    float mCurrent;
    float mTarget;
    
    public void Stop()
    {
        mTarget = mCurrent;
    }
    
    public void Reset()
    {
        mTarget = 0;
    }

    public float GetRate()
    {
        // Fraction of the way from MoveMin to MoveMax; e.g. an offset of 25 in a range of 0 to 100
        // gives 0.25.
        return ( mCurrent - MoveMin ) / ( MoveMax - MoveMin );
    }

	public void SetAllowZoom()
	{
		mAllowZoom = true;
	}
	
	void Awake()
    {
        mTransform  = null;

        mIsMoving = false;

        mCurrent = 0;
        mTarget  = 0;
    }

	void Start()
	{
	    mTransform  = transform;
    	if( KeepDefaultPosition )
	    {
            DefaultPosition = mTransform.localPosition;
        }
        
        int helpread = GameManager.GetHelpRead();
        
		if (helpread > 0) {
			mAllowZoom = true;
		} else {
			mAllowZoom = false;
		}
	}
    
    void Update()
    {
        Common.CustomTouch touch;
        if( Enable && Common.GetTouch( out touch ) && mAllowZoom)
        {
            if( !mIsMoving )
            {
                // While not yet moving, the anchor follows the touch, so the first drag frame
                // measures from the press point.
                mPreviousPosition = Mathf.Clamp( touch.position.y, MoveScreenMin, MoveScreenMax );
            }

            if( touch.phase == TouchPhase.Moved )
            {
                mIsMoving      = true;
            }
            else if( touch.phase == TouchPhase.Ended )
            {
                mIsMoving = false;
            }
            
            if( mIsMoving )
            {
                float pos = Mathf.Clamp( touch.position.y, MoveScreenMin, MoveScreenMax );
				// The drag maps linearly onto the offset range. With MoveMax 100, MoveMin 0, a
				// screen range of 0 to 800 and MoveVolume 1, an 80-pixel upward drag adds 10.
				if( GameState.Get( GameState.QUEST ) )
				{
					// クエスト実行時は表示範囲の制限あり
					mTarget += ( MoveMaxInQuest - MoveMin ) * ( ( pos - mPreviousPosition ) / ( MoveScreenMax - MoveScreenMin ) * MoveVolume );
					mTarget   = Mathf.Clamp( mTarget, MoveMin, MoveMaxInQuest );
				} else {
					// クエスト未実行時は表示範囲の制限なし
                	mTarget += ( MoveMax - MoveMin ) * ( ( pos - mPreviousPosition ) / ( MoveScreenMax - MoveScreenMin ) * MoveVolume );
                	mTarget   = Mathf.Clamp( mTarget, MoveMin, MoveMax );
				}
                mPreviousPosition = pos;
            }
        }
        else
        {
            // Any frame without an eligible touch ends the drag, so the anchor is taken again on
            // the next touch.
            mIsMoving      = false;
        }
        
        // 目標位置へ近づける
        mCurrent = Common.RateMoveValue( mCurrent, mTarget, InterpolationRate, 0 );
        
        // 座標変更
        Vector3 slide = MoveDirection;
        // Only the direction of MoveDirection counts; its length is normalized away, so the offset
        // is in local units.
        slide.Normalize();
        
        mTransform.localPosition = DefaultPosition + slide * mCurrent;
    }
}
