/*
 * Lays out and draws one upgrade card: a background, a preview image, stat gauges, the tier name,
 * a price label and an upgrade button, all placed relative to mRect inside a GUI group. Initialize
 * must run first, because it builds the styles and rectangles the other methods use. SetParameters
 * fills the card from a tier. Render is called on each GUI pass and shows the button only when a
 * callback is set and the price is positive. The button is enabled when GamePoint covers the price
 * and sends the callback message when pressed.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeItemUI
{
    [System.Serializable]
    public class TextureParameters
    {
        public Texture2D Rendering;
        public Texture2D Background;
        public Texture2D UpgradeWait;
        public Texture2D UpgradePress;
        public Texture2D UpgradeDisable;
        public Texture2D Gauge;
    }

    public TextureParameters Textures;
    public Rect RequiredPointsRect;
    public StageFont RequiredPointsFont;
    public Color RequiredPointsFontColor;
    public Vector2 NamePosition;
    public Vector2 RenderingPosition;
    public Vector2 UpgradePosition;
    /// <summary>
    /// The number of entries fixes how many gauge bars are drawn, whatever count of values a tier
    /// supplies.
    /// </summary>
    public Vector2[] GaugePositions;

    GameObject mCallbackObject = null;
    string mCallbackFunction = null;
    /// <summary>
    /// Null means an empty card: no name, no button and a blank price.
    /// </summary>
    UpgradeParameters mParameters = null;
    GUIStyle mRequiredPointsStyle;
    string mRequiredPoints;
    /// <summary>
    /// Places the card within the parent GUI. Its size comes from the background texture, and every
    /// other rect is relative to it inside the group.
    /// </summary>
    Rect mRect;
    Rect mBackgroundRect;
    Rect mNameRect;
    Rect mRenderingRect;
    Rect mUpgradeRect;
    GUIStyle mUpgradeStyle;
    Rect[] mGaugeRects;

    public void Initialize()
    {
        mCallbackObject = null;
        mCallbackFunction = null;
        mParameters = null;
        mRequiredPoints = string.Empty;
        // The origin stays at zero until SetX and SetY are called. The background rect copies it
        // at zero, so it fills the group from its top-left corner.
        mRect.x = 0;
        mRect.y = 0;
        mRect.width = Textures.Background.width;
        mRect.height = Textures.Background.height;
        mBackgroundRect = mRect;
        RequiredPointsFont.IsChanged();
        mRequiredPointsStyle = new GUIStyle();
        mRequiredPointsStyle.font = RequiredPointsFont.GetCurrent();
        mRequiredPointsStyle.normal.textColor = RequiredPointsFontColor;
        mRequiredPointsStyle.alignment = TextAnchor.MiddleRight;
        // The name rect gets its size in SetParameters, from that tier's name texture.
        mNameRect.x = NamePosition.x;
        mNameRect.y = NamePosition.y;
        mRenderingRect.x = RenderingPosition.x;
        mRenderingRect.y = RenderingPosition.y;
        mRenderingRect.width = Textures.Rendering.width;
        mRenderingRect.height = Textures.Rendering.height;
        mUpgradeRect.x = UpgradePosition.x;
        mUpgradeRect.y = UpgradePosition.y;
        mUpgradeRect.width = Textures.UpgradeWait.width;
        mUpgradeRect.height = Textures.UpgradeWait.height;
        mUpgradeStyle = new GUIStyle();
        mUpgradeStyle.normal.background = Textures.UpgradeWait;
        mUpgradeStyle.hover.background = Textures.UpgradeWait;
        // Normal and hover share the wait texture, and only the pressed state changes.
        mUpgradeStyle.active.background = Textures.UpgradePress;
        mGaugeRects = new Rect[GaugePositions.Length];
        for (int gaugeIndex = 0; gaugeIndex < GaugePositions.Length; ++gaugeIndex)
        {
            mGaugeRects[gaugeIndex].x = GaugePositions[gaugeIndex].x;
            mGaugeRects[gaugeIndex].y = GaugePositions[gaugeIndex].y;
            // Gauges start empty, and SetParameters gives them their widths.
            mGaugeRects[gaugeIndex].width = 0f;
            mGaugeRects[gaugeIndex].height = Textures.Gauge.height;
        }
    }

    public void SetParameters(UpgradeParameters iParameters)
    {
        mParameters = iParameters;
        if (mParameters == null)
        {
            mRequiredPoints = string.Empty;
            for (int gaugeIndex = 0; gaugeIndex < GaugePositions.Length; ++gaugeIndex)
            {
                mGaugeRects[gaugeIndex].width = 0f;
            }
        }
        else
        {
            mRequiredPoints = mParameters.RequiredPoints.ToString();
            mNameRect.width = mParameters.Name.width;
            mNameRect.height = mParameters.Name.height;
            for (int gaugeIndex = 0; gaugeIndex < GaugePositions.Length; ++gaugeIndex)
            {
                if (gaugeIndex >= mParameters.Parameters.Length)
                    break;
                // Width is the gauge texture width times the stat value, so 0.5 on a 200-pixel
                // texture draws 100 pixels. Gauges beyond the tier's value count keep their
                // previous width.
                mGaugeRects[gaugeIndex].width = Textures.Gauge.width * mParameters.Parameters[gaugeIndex];
            }
        }
    }

    public void SetX(float iX)
    {
        mRect.x = iX;
    }

    public void SetY(float iY)
    {
        mRect.y = iY;
    }

    public void SetCallback(GameObject iObject, string iFunction)
    {
        mCallbackObject = iObject;
        mCallbackFunction = iFunction;
    }

    public float GetX()
    {
        return mRect.x;
    }

    public float GetY()
    {
        return mRect.y;
    }

    public float GetWidth()
    {
        return mRect.width;
    }

    public float GetHeight()
    {
        return mRect.height;
    }

    public void Render()
    {
        // Positions are read again from the public fields on every draw, so changes to those
        // fields show up without calling Initialize.
        mRenderingRect.x = RenderingPosition.x;
        mRenderingRect.y = RenderingPosition.y;
        mUpgradeRect.x = UpgradePosition.x;
        mUpgradeRect.y = UpgradePosition.y;
        for (int gaugeIndex = 0; gaugeIndex < GaugePositions.Length; ++gaugeIndex)
        {
            mGaugeRects[gaugeIndex].x = GaugePositions[gaugeIndex].x;
            mGaugeRects[gaugeIndex].y = GaugePositions[gaugeIndex].y;
        }
        CustomGUI.BeginGroup(mRect);
        CustomGUI.DrawTexture(mBackgroundRect, Textures.Background);
        CustomGUI.DrawTexture(mRenderingRect, Textures.Rendering);
        for (int gaugeIndex = 0; gaugeIndex < GaugePositions.Length; ++gaugeIndex)
        {
            CustomGUI.DrawTexture(mGaugeRects[gaugeIndex], Textures.Gauge);
        }
        // A price of zero or less hides the button entirely instead of drawing it disabled.
        if (mCallbackObject != null && mParameters != null && mParameters.RequiredPoints > 0)
        {
            if (mParameters.RequiredPoints <= GamePoint.Get())
            {
                if (CustomGUI.Button(mUpgradeRect, mUpgradeStyle))
                {
                    // The callback is a method name invoked by SendMessage, such as UpgradeGun,
                    // which UpgradeMenu registers.
                    mCallbackObject.SendMessage(mCallbackFunction);
                }
            }
            else
            {
                CustomGUI.DrawTexture(mUpgradeRect, Textures.UpgradeDisable);
            }
        }
        if (mParameters != null)
        {
            CustomGUI.DrawTexture(mNameRect, mParameters.Name);
        }
        // The label is drawn even when empty, so a card with no tier shows a blank price.
        CustomGUI.Label(RequiredPointsRect, mRequiredPoints, mRequiredPointsStyle);
        // Closes the group opened above, so later GUI calls go back to the parent's coordinates.
        CustomGUI.EndGroup();
    }
}
