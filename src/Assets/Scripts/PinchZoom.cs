/*
 * Turns two-finger pinches into a zoom value clamped to ZoomMin..ZoomMax. It eases toward that
 * value each frame and sends it as OnZoom to this object's components.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour
{
    public bool  Enable;
    public float ZoomDefault;
    public float ZoomMin;
    public float ZoomMax;
    public float ZoomSpeed;
    public float ZoomRate;
    
    private bool  mIsTouch;
    private float mPreviousLength;
    
    private float mTarget;
    private float mCurrent;
    
    public void Stop()
    {
        mTarget = mCurrent;
    }
    
    public void SetZoom( float iZoom )
    {
        mTarget = Mathf.Clamp( iZoom, ZoomMin, ZoomMax );
    }

	void Awake()
    {
        mIsTouch        = false;
        mPreviousLength = 0;
        // Both values start at ZoomDefault, which is not clamped here.
        mTarget         = ZoomDefault;
        mCurrent        = ZoomDefault;
    }
    
    void Update()
    {
        if( Enable && Input.touchCount == 2 )
        {
            Vector2 first  = Input.GetTouch( 0 ).position;
            Vector2 second = Input.GetTouch( 1 ).position;
            
            float length = ( first - second ).magnitude;
            
            // The first frame of a pinch only records the distance, so the zoom never jumps at
            // touch-down.
            if( mIsTouch )
            {
                // Spreading the fingers lowers the target; e.g. going from 200 to 250 pixels apart
                // with ZoomSpeed 0.1 subtracts 5.
                SetZoom( mTarget + ( mPreviousLength - length ) * ZoomSpeed );
            }
            
            mPreviousLength = length;
            mIsTouch        = true;
        }
        else
        {
            mIsTouch = false;
        }
        
        // 目標位置へ近づける
        mCurrent = Common.RateMoveValue( mCurrent, mTarget, ZoomRate, 0.0f );
        
        // 通知メッセージ
        SendMessage( "OnZoom", mCurrent );
    }
}
