/*
 * Shared constants and two helpers. GetTouch folds a single touch into one CustomTouch, and when
 * Property.keyControl is set, the left mouse button as well. It caches the result per frame so
 * every caller in a frame sees the same value. RateMoveValue eases a value toward a target by a
 * fraction of the remaining gap, with a minimum step.
 */
using UnityEngine;

public class Common
{
    public struct CustomTouch
    {
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public const float SCENE_SLIDE_SPEED = 48.0f;

    public const float MENU_SLIDE_SPEED = 48.0f;

    public const float BACK_BUTTON_POSITION_X = 4.0f;
    public const float BACK_BUTTON_POSITION_Y = 4.0f;

    //-----------------------------------
    // [ private ]
    //-----------------------------------
    private static bool sIsTouch;
    private static CustomTouch sCustomTouch;
    private static Vector3 sMousePosition;

    //-----------------------------------
    // [ public ]
    //-----------------------------------
    private static int sFrameCount = 0;
    /// <summary>
    /// Recomputed only on the first call of a frame. The cache is reset to Canceled at zero, and
    /// exactly one touch counts, so two or more touches return false. Mouse input then overrides
    /// the touch, and both position and delta pass through ResolutionAdjustment.Reverse before
    /// caching.
    /// </summary>
    public static bool GetTouch(out CustomTouch oTouch)
    {
        if (Time.frameCount != sFrameCount)
        {
            sFrameCount = Time.frameCount;

            sIsTouch = false;
            sCustomTouch.phase = TouchPhase.Canceled;
            sCustomTouch.position = Vector2.zero;
            sCustomTouch.deltaPosition = Vector2.zero;

            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);

                sCustomTouch.phase = touch.phase;
                sCustomTouch.position = touch.position;
                sCustomTouch.deltaPosition = touch.deltaPosition;

                sIsTouch = true;
            }

            // エディタ上でのテスト用
            if (Property.keyControl)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    sCustomTouch.phase = TouchPhase.Began;
                    sCustomTouch.deltaPosition = new Vector2(0.0f, 0.0f);

                    sIsTouch = true;
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    sCustomTouch.phase = TouchPhase.Ended;
                    // Mouse deltas are measured from the position stored the last time a mouse
                    // event was seen.
                    sCustomTouch.deltaPosition = Input.mousePosition - sMousePosition;

                    sIsTouch = true;
                }
                else if (Input.GetMouseButton(0))
                {
                    sCustomTouch.phase = TouchPhase.Moved;
                    sCustomTouch.deltaPosition = Input.mousePosition - sMousePosition;

                    // Holding the button without moving reports Stationary, as a real touch would.
                    if (sCustomTouch.deltaPosition.sqrMagnitude == 0.0f)
                    {
                        sCustomTouch.phase = TouchPhase.Stationary;
                    }

                    sIsTouch = true;
                }

                if (sIsTouch)
                {
                    sMousePosition = Input.mousePosition;
                    sCustomTouch.position = sMousePosition;
                }
            }

            sCustomTouch.position = ResolutionAdjustment.Reverse(sCustomTouch.position);
            sCustomTouch.deltaPosition = ResolutionAdjustment.Reverse(sCustomTouch.deltaPosition);
        }

        oTouch = sCustomTouch;

        return sIsTouch;
    }

    /// <summary>
    /// With rate 0.1 and min 0.5: from 0 toward 10 the step is 1, giving 1; from 9 the step 0.1 is
    /// raised to 0.5, giving 9.5; from 9.8 the gap is under 0.5, so it snaps to 10. A rate of 0
    /// gives no step and returns iCurrent.
    /// </summary>
    public static float RateMoveValue(float iCurrent, float iTarget, float iRate, float iMin)
    {
        float difference = iTarget - iCurrent;

        if (Mathf.Abs(difference) < iMin)
        {
            return iTarget;
        }

        float add = difference * iRate;

        float absAdd = Mathf.Abs(add);

        if (absAdd > 0.0f && absAdd < iMin)
        {
            add = iMin * (add / absAdd);
        }

        return iCurrent + add;
    }
}
