/*
 * Slides a curtain model and its hit collider, the children named CurtainModel and CurtainHit,
 * along local y at MoveSpeed per second. They move away from their start while open, clamped at
 * MoveLength, and back to the start while closed. SetOpen opens the curtain for a number of
 * seconds that count down only once it is fully open and not stopped. Once both parts are home and
 * GameMain reports IsToShooting or IsChargeableBullets, the close is marked finished. SetStop
 * pauses the open timer and holds back that mark.
 */
using UnityEngine;

public class Curtain : MonoBehaviour
{
    public bool IsSpecialZone;
    public float MoveLength;
    public float MoveSpeed;

    private Transform mCurtain;
    private Transform mCollider;

    private Vector3 mCurtainDefaultPosition;
    private Vector3 mColliderDefaultPosition;

    private GameMain mGameMain;
    private SpecialZone mSpecialZone;

    private bool mIsOpen;
    private bool mIsCloseFinish;

    float mOpenSeconds;

    private bool mIsStop;

    /// <summary>
    /// Also clears the finished-close flag so the next close is reported again.
    /// </summary>
    public void SetOpen(float iSeconds)
    {
        mIsOpen = true;
        mOpenSeconds = iSeconds;
        mIsCloseFinish = false;
    }

    public bool IsOpen()
    {
        return mIsOpen;
    }

    public bool IsCloseFinish()
    {
        return mIsCloseFinish;
    }

    public void SetStop(bool sw)
    {
        mIsStop = sw;
    }

    private void Awake()
    {
        mCurtain = null;
        mCollider = null;

        mCurtainDefaultPosition = Vector3.zero;
        mColliderDefaultPosition = Vector3.zero;

        mGameMain = null;
        mSpecialZone = null;

        mIsOpen = false;
        mIsCloseFinish = false;
        mOpenSeconds = 0.0f;
        mIsStop = false;
    }

    private void Start()
    {
        Transform[] childs = GetComponentsInChildren<Transform>();

        for (int i = 0; i < childs.Length; ++i)
        {
            if (childs[i].name == "CurtainModel")
            {
                mCurtain = childs[i];
            }

            if (childs[i].name == "CurtainHit")
            {
                mCollider = childs[i];
            }
        }

        mCurtainDefaultPosition = mCurtain.localPosition;
        mColliderDefaultPosition = mCollider.localPosition;

        mGameMain = GameObject.FindWithTag(Tag.GameMain).GetComponent<GameMain>();
        mSpecialZone = GameObject.FindWithTag(Tag.SpecialZone).GetComponent<SpecialZone>();
    }

    private void Update()
    {
        float add = MoveSpeed * Time.deltaTime;
        Vector3 vector = new Vector3(0.0f, add, 0.0f);

        if (mIsOpen)
        {
            bool opened = false;

            mCurtain.localPosition = mCurtain.localPosition - vector;
            mCollider.localPosition = mCollider.localPosition - vector;

            // Each part is clamped at MoveLength from its start, so MoveLength 2 stops it at start
            // y minus 2; either clamp counts as fully open.
            if (Mathf.Abs(mCurtain.localPosition.y - mCurtainDefaultPosition.y) > Mathf.Abs(MoveLength))
            {
                mCurtain.localPosition = mCurtainDefaultPosition - new Vector3(0.0f, MoveLength, 0.0f);
                opened = true;
            }
            if (Mathf.Abs(mCollider.localPosition.y - mColliderDefaultPosition.y) > Mathf.Abs(MoveLength))
            {
                mCollider.localPosition = mColliderDefaultPosition - new Vector3(0.0f, MoveLength, 0.0f);
                opened = true;
            }

            if (opened)
            {
                // A negative duration never counts down, so the curtain stays open.
                if (mOpenSeconds >= 0.0f && !mIsStop)
                {
                    mOpenSeconds -= Time.deltaTime;

                    if (mOpenSeconds < 0.0f)
                    {
                        mOpenSeconds = 0.0f;
                        mIsOpen = false;
                    }
                }
            }
        }
        else
        {
            bool setCurtain = false;
            bool setCollider = false;

            mCurtain.localPosition = mCurtain.localPosition + vector;
            mCollider.localPosition = mCollider.localPosition + vector;

            // With a positive MoveSpeed the factor is 1, and this tests whether y has passed the
            // start; a MoveSpeed of 0 makes the factor NaN, so the snap never happens.
            if (mCurtain.localPosition.y * (MoveSpeed / Mathf.Abs(MoveSpeed)) > mCurtainDefaultPosition.y)
            {
                mCurtain.localPosition = mCurtainDefaultPosition;
                setCurtain = true;
            }
            if (mCollider.localPosition.y * (MoveSpeed / Mathf.Abs(MoveSpeed)) > mColliderDefaultPosition.y)
            {
                mCollider.localPosition = mColliderDefaultPosition;
                setCollider = true;
            }

            if (setCurtain && setCollider && !mIsCloseFinish)
            {

                if (mGameMain.IsToShooting() || mGameMain.IsChargeableBullets())
                {
                    if (IsSpecialZone)
                    {
                        // The special zone's prizes are reset here, before the close is marked,
                        // only for a curtain with IsSpecialZone set.
                        mSpecialZone.ResetPrizes();
                    }

                    // While stopped, this branch repeats every frame, calling ResetPrizes each
                    // time, until the stop is lifted.
                    if (mIsStop)
                    {
                        return;
                    }

                    mIsCloseFinish = true;
                }
            }
        }
    }
    /// <summary>
    /// Both checks compare the curtain's local y exactly, so each holds only when y equals its
    /// value exactly, as after a snap to a start position equal to it.
    /// </summary>
    public bool CheckCurtain(bool flg = true)
    {
        if (mCurtain)
        {
            if (mCurtain.localPosition.y == 0.0f)
            {
                return true;
            }
        }
        return false;
    }
    public bool CheckClose(bool flg = true)
    {
        if (mCurtain)
        {
            if (mCurtain.localPosition.y == 220.0f)
            {
                return true;
            }
        }
        return false;
    }
}
