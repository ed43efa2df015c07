/*
 * Turns the device's accelerometer tilt into a rotation added on top of the object's starting
 * local rotation. Update scales the clamped, optionally reversed acceleration by AngleMax into
 * target angles, passes current and target through Common.RateMoveValue, and applies x as yaw and
 * negated y as pitch. Stop and Reset only change the target, so they hold only while Enable is
 * false.
 */
using UnityEngine;

//!< 端末の傾きで向きを変える
public class AcceleratorRotation : MonoBehaviour
{
    // Parameter
    public bool    Enable            = true;
    public Vector2 AngleMax          = new Vector2( 30.0f, 30.0f );	//!< 傾き 1.0 の時の角度
    public float   InterpolationRate = 0.2f;

    Quaternion mDefaultRotation;
    Vector2    mCurrent;
    Vector2    mTarget;

    //!< 今の角度で止める
    public void Stop()
    {
        mTarget = mCurrent;
    }

    //!< 元の角度に戻す
    public void Reset()
    {
        mTarget = Vector2.zero;
    }

    void Awake()
    {
        mDefaultRotation = transform.localRotation;
        mCurrent = Vector2.zero;
        mTarget  = Vector2.zero;
    }

    void Update()
    {
        if( Enable )
        {
            Vector3 acceleration = Input.acceleration;
            // 設定で反転（GyroX / GyroY）
            float x = ( GameManager.GetHorizonRevers() != 0 ) ? -acceleration.x : acceleration.x;
            float y = ( GameManager.GetVerticalRevers() != 0 ) ? -acceleration.y : acceleration.y;
            // Example: x of 1.4 with AngleMax.x 30 clamps to 1.0, giving a 30 degree target, or
            // -30 when horizontal reversing is set.
            mTarget.x = Mathf.Clamp( x, -1.0f, 1.0f ) * AngleMax.x;
            mTarget.y = Mathf.Clamp( y, -1.0f, 1.0f ) * AngleMax.y;
        }

        // 目標角度へ近づける
        mCurrent.x = Common.RateMoveValue( mCurrent.x, mTarget.x, InterpolationRate, 0.0f );
        mCurrent.y = Common.RateMoveValue( mCurrent.y, mTarget.y, InterpolationRate, 0.0f );

        transform.localRotation = mDefaultRotation * Quaternion.Euler( -mCurrent.y, mCurrent.x, 0.0f );
    }
}
