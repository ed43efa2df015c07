/*
 * Draws one cell of the prize collection grid with immediate-mode GUI and reports presses on
 * collected prizes. Initialize takes the shared layout parameters and sizes the cell from the
 * background texture. SetPrizeID formats the cell number and calls Refresh, which asks Prizes
 * whether the prize is collected and how many are held. When the prize is not collected, Refresh
 * swaps in the unknown image, the unknown name and rank 0. Render draws everything inside a group
 * at mRootRect, using background button styles that SetCollectionBG fills and a receiver named by
 * SetCallbackObject.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CollectionPrizeUI
{
    [System.Serializable]
    public class TextureParameters
    {
        public Texture2D Background;
        public Texture2D Unknown;
        public Texture2D UnknownName;
        public Texture2D StarEnable;
        public Texture2D StarDisable;
    }

    [System.Serializable]
    public class Parameters
    {
        public TextureParameters Textures;

        public Vector2 PrizePosition;
        public Vector2 PrizeSize;

        public Vector2 StarPosition;
        public float StarSpan;

        public Rect NumberRect;
        public StageFont NumberFont;
        public Color NumberFontColor;

        public Rect NameRect;
        public StageFont NameFont;
        public Color NameFontColor;

        public Rect CountRect;
        public StageFont CountFont;
        public Color CountFontColor;
    }

    private Parameters mParameters;
    private GameObject mCallbackObject;
    private string mNumber;
    private int mPrizeID;
    private bool mIsCollected;
    private Texture2D mPrizeNameTexture;
    private int mPrizeRank;
    private string mPrizeCount;
    private Texture2D mPrizeTexture;
    private Rect mRootRect;
    private Rect mBackgroundRect;
    private Rect mPrizeRect;
    private GUIStyle mNumberStyle;
    private GUIStyle mCountStyle;
    private Rect mStarRect;
    /// <summary>
    /// レアリティに応じたボタンスタイル配列
    /// 詳しくは同じファイルに書いてある　SetCollectionBG
    /// </summary>
    private GUIStyle[] mBackgroundStyle = new GUIStyle[6];

    /// <summary>
    /// Clears per-prize state; the background rectangle keeps the cell size but stays at 0,0
    /// because it is drawn inside the group at mRootRect.
    /// </summary>
    public void Initialize(Parameters iParameters)
    {
        mParameters = iParameters;
        mCallbackObject = null;
        mNumber = null;
        mPrizeID = 0;
        mIsCollected = false;
        mPrizeNameTexture = null;
        mPrizeRank = 0;
        mPrizeCount = null;
        mPrizeTexture = null;

        mRootRect.x = 0.0f;
        mRootRect.y = 0.0f;
        mRootRect.width = mParameters.Textures.Background.width;
        mRootRect.height = mParameters.Textures.Background.height;
        mBackgroundRect = mRootRect;

        mParameters.NumberFont.IsChanged();
        mNumberStyle = new GUIStyle();
        mNumberStyle.font = mParameters.NumberFont.GetCurrent();
        mNumberStyle.normal.textColor = mParameters.NumberFontColor;
        mNumberStyle.alignment = TextAnchor.MiddleLeft;

        mParameters.CountFont.IsChanged();
        mCountStyle = new GUIStyle();
        mCountStyle.font = mParameters.CountFont.GetCurrent();
        mCountStyle.normal.textColor = mParameters.CountFontColor;
        mCountStyle.alignment = TextAnchor.MiddleRight;

        mStarRect.x = 0.0f;
        mStarRect.y = 0.0f;
        mStarRect.width = mParameters.Textures.StarEnable.width;
        mStarRect.height = mParameters.Textures.StarEnable.height;
    }

    public void SetPrizeID(int iNumber, int iPrizeID)
    {
        // Pads to at least three digits: 7 becomes 007 and 1234 stays 1234.
        mNumber = String.Format("{0:000}", iNumber);
        mPrizeID = iPrizeID;

        Refresh();
    }

    /// <summary>
    /// Can be called again when collection state changes; the prize parameters are used only when
    /// the prize is collected, while the count is read either way.
    /// </summary>
    public void Refresh()
    {
        PrizeParameters prize = Prizes.GetParameters(mPrizeID);

        mIsCollected = Prizes.IsCollected(mPrizeID);
        mPrizeNameTexture = mIsCollected ? prize.NameTexture : mParameters.Textures.UnknownName;
        // Rank 0 for an uncollected prize selects background style 0.
        mPrizeRank = mIsCollected ? prize.Rank : 0;
        mPrizeCount = Prizes.GetCount(mPrizeID).ToString();
        mPrizeTexture = mIsCollected ? prize.Texture : mParameters.Textures.Unknown;

        if (mPrizeTexture != null)
        {
            // The image is drawn at 80% size centred on PrizePosition: a 100 by 80 texture gives
            // an 80 by 64 rectangle at PrizePosition minus (40, 32). With no texture the previous
            // rectangle is kept and Render skips the image.
            mPrizeRect.width = mPrizeTexture.width * 0.8f;
            mPrizeRect.height = mPrizeTexture.height * 0.8f;
            mPrizeRect.x = mParameters.PrizePosition.x - mPrizeRect.width * 0.5f;
            mPrizeRect.y = mParameters.PrizePosition.y - mPrizeRect.height * 0.5f;
        }
    }

    public void SetCallbackObject(GameObject iObject)
    {
        mCallbackObject = iObject;
    }

    /// <summary>
    /// Moving the cell changes only its position; width and height stay those of the background
    /// texture.
    /// </summary>
    public void SetX(float iX)
    {
        mRootRect.x = iX;
    }

    public void SetY(float iY)
    {
        mRootRect.y = iY;
    }

    public float GetX()
    {
        return mRootRect.x;
    }

    public float GetY()
    {
        return mRootRect.y;
    }

    public float GetWidth()
    {
        return mRootRect.width;
    }

    public float GetHeight()
    {
        return mRootRect.height;
    }

    public bool IsCollected()
    {
        return mIsCollected;
    }

    public void Render()
    {
        CustomGUI.BeginGroup(mRootRect);

        // A rank outside the style array falls back to style 0. A press sends OnDetailPress only
        // when the prize is collected, so the callback object must be set before a collected cell
        // can be pressed.
        if (mPrizeRank >= 0 && mPrizeRank < mBackgroundStyle.Length)
        {
            if (CustomGUI.Button(mBackgroundRect, mBackgroundStyle[mPrizeRank]))
            {
                if (mIsCollected)
                {
                    mCallbackObject.SendMessage("OnDetailPress", mPrizeID);
                }
            }
        }
        else
        {
            if (CustomGUI.Button(mBackgroundRect, mBackgroundStyle[0]))
            {
                if (mIsCollected)
                {
                    mCallbackObject.SendMessage("OnDetailPress", mPrizeID);
                }
            }
        }
        if (mPrizeTexture != null)
        {
            CustomGUI.DrawTexture(mPrizeRect, mPrizeTexture);
        }
        if (mPrizeNameTexture != null)
        {
            CustomGUI.DrawTexture(mParameters.NameRect, mPrizeNameTexture);
        }
        CustomGUI.Label(mParameters.NumberRect, mNumber, mNumberStyle);
        CustomGUI.Label(mParameters.CountRect, mPrizeCount, mCountStyle);
        mStarRect.x = mParameters.StarPosition.x;
        mStarRect.y = mParameters.StarPosition.y;
        CustomGUI.EndGroup();
    }
    /// <summary>
    /// レアリティに応じて ボタンテクスチャをかえる
    /// </summary>
    /// <param name="tex">テクスチャ配列でもらう 引数[0]は NULLにしてね</param>
    public void SetCollectionBG(Texture2D[] tex)
    {
        // Fills up to the shorter of the six slots and the given array, leaving later slots
        // untouched. The same texture serves normal, hover and active, so the button looks the
        // same when pressed.
        for (int i = 0; i < mBackgroundStyle.Length && i < tex.Length; i++)
        {
            mBackgroundStyle[i] = new GUIStyle();
            mBackgroundStyle[i].normal.background = tex[i];
            mBackgroundStyle[i].hover.background = tex[i];
            mBackgroundStyle[i].active.background = tex[i];
        }
    }
}
