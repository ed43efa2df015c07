/*
 * Help screen built on Menu that stacks the help images vertically below the title and scrolls
 * them by an offset read from Scroll. Reset lays everything out, and OnAppear reruns it and marks
 * help as read. Flick scrolling is turned on only once the slide-in finishes and is stopped when
 * the slide-out begins.
 */
using System;
using UnityEngine;

public class HelpMenu : Menu
{
	[Serializable]
	public class TextureParameters
	{
		public Texture2D[] Helps = new Texture2D[6];
	}

	public TextureParameters	Textures;
	
	private FlickScroll mFlickScroll;
	
	private Rect mGroupRect;
	private Rect[] mHelpRects;
    private float mScrollMin;
    private float mScrollMax;
    private float mScrollY;

	void Awake()
	{
		base.Awake();
		mFlickScroll = null;
	}

	void Reset()
	{
		for( int i = 0; i < 6; i ++ )
		{
			if( Textures.Helps[i] == null )
			{
				// Empty slots are filled from Resources as GUI/help0 to GUI/help5.
				Textures.Helps[i] = (Texture2D)Resources.Load( "GUI/help" + i );
			}
		}

		Rect rect = GetTitleRect();
		
		mGroupRect.x      = 0.0f;
		mGroupRect.y      = rect.y + rect.height;
		mGroupRect.width  = 480;
		mGroupRect.height = 0;
		mHelpRects        = new Rect[Textures.Helps.Length];
		// Each image sits directly below the previous one, so the group height is the sum of the
		// image heights; e.g. six 300-pixel images give 1800.
		for( int i = 0; i < Textures.Helps.Length; i ++ )
		{
			mHelpRects[i].x      = 0;
			mHelpRects[i].y      = mGroupRect.height;
			mHelpRects[i].width  = Textures.Helps[i].width;
			mHelpRects[i].height = Textures.Helps[i].height;
			mGroupRect.height += mHelpRects[i].height;
		}
		mScrollMin  = 800 - mGroupRect.height;
		mScrollMax  = mGroupRect.y;
		if( mScrollMin > mScrollMax )
		{
			mScrollMin = mScrollMax;
		}
		
		// Moves the back button from Menu's top-left spot to the top-right, 12 pixels in from the
		// edge of the 480-wide area.
		mBackButtonRect.x      = 480 - 12 - BackButton.button.normal.background.width;
		mBackButtonRect.y      = 12;
		mBackButtonRect.width  = BackButton.button.normal.background.width;
		mBackButtonRect.height = BackButton.button.normal.background.height;
		
		mScrollY      = 0.0f;
		Scroll.reset( (mGroupRect.height - 800) + 100 );
	}

	void Start()
	{
		mFlickScroll = GetComponent<FlickScroll>();
	}
	
	void OnRenderGUI()
	{
		mScrollY      = Scroll.detect() + mScrollMax;
		// The upper clamp works out to 800, so the content can move from fully above the screen to
		// just below its bottom.
		mGroupRect.y  = Mathf.Clamp( mScrollY, -mGroupRect.height, mScrollMax + (800 - mScrollMax) );
		
		CustomGUI.BeginGroup( mGroupRect );
		{
			for( int i = 0; i < mHelpRects.Length; i ++ )
			{
				CustomGUI.DrawTexture( mHelpRects[i], Textures.Helps[i] );
			}
		}
		CustomGUI.EndGroup();
	}

	void OnScroll( float iVelocity )
	{
	}

	void OnAppear()
    {
        Reset();
        
        mGroupRect.y = mScrollMax;
        mScrollY     = 0;
        Scroll.reset( (mGroupRect.height - 800) + 100 );
		
		GameManager.SetHelpRead();
		ObjectSlider slider = GameObject.Find ("Eye").GetComponent<ObjectSlider>();
		slider.SetAllowZoom();
		slider = GameObject.Find ("Hand").GetComponent<ObjectSlider>();
		slider.SetAllowZoom();
	}

	void OnAppearFinish()
    {
        mFlickScroll.Enable = true;
    }

	void OnDisappear()
    {
        mFlickScroll.Stop();
        mFlickScroll.Enable = false;
	}
}
