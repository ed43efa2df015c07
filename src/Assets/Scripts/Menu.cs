/*
 * Base for sliding full-screen menus in a 480×800 layout. Boot records the object to resume and
 * starts a slide-in, and Update moves the root group by MENU_SLIDE_SPEED each frame. OnBackButton
 * or Escape starts the slide-out, after which the resume object gets a Resume message carrying
 * this menu's name. Subclasses hook in through SendMessage callbacks such as OnAppear, OnRenderGUI
 * and OnDisappearFinish.
 */
using System;
using UnityEngine;

// [Menu.cs] メニュー画面の共通設定を管理するクラス
public class Menu : MonoBehaviour
{
	[Serializable]
	public class TextureParameters
	{
		public Texture2D		Background;
		public Texture2D		Title;
	}

    // Parameters
    public int Depth;
    
	public TextureParameters	BaseTextures;
	public GUISkin		BackButton;
	
	public bool			EscapeBack;

	protected bool		IsFront;
	
	// Control
	GameObject mResumeObject;
	
	float  mAppearDirection;
	
	bool   mIsBoot;
	bool   mAppearance;
	bool   mDisappearance;
	
	bool   mIsBackground;
	bool   mIsBackButton;
	
	Rect   mRootRect;
	Rect   mBackgroundRect;
	Rect   mTitleRect;
	protected Rect mBackButtonRect;

	// Functions
	protected void Boot( GameObject iGameObject )
	{
		mResumeObject   = iGameObject;
        mIsBoot         = true;
		mAppearance     = true;
        SendMessage( "OnAppear", SendMessageOptions.DontRequireReceiver );
        Sounds.Play( Sounds.SE_MENU_APPEAR );
	}

	/// <summary>
	/// Input is accepted only while a resume object is set and no slide is running, so the back
	/// button and Escape cannot start a second slide-out.
	/// </summary>
	protected bool IsControl()
	{
		return mResumeObject != null && !mAppearance && !mDisappearance;
	}
	
	protected void SetAppearDirection( float iDirection )
	{
		mAppearDirection = iDirection;
		
		if( !IsControl() )
		{
			// Places the hidden menu on the side it will slide in from: direction 1 keeps x at
			// -480, and direction -1 puts it at +480.
			mRootRect.x = -Mathf.Abs( mRootRect.x ) * mAppearDirection;
		}
	}

	protected void SetBackgroundEnable( bool iEnable )
	{
		mIsBackground = iEnable;
	}

	protected void SetBackButtonEnable( bool iEnable )
	{
		mIsBackButton = iEnable;
	}

	protected Rect GetRootRect()
	{
		return mRootRect;
	}

	protected Rect GetBackgroundRect()
	{
		return mBackgroundRect;
	}

	protected Rect GetTitleRect()
	{
		return mTitleRect;
	}

	protected void Awake()
	{
		ResolutionAdjustment.CalculateScreenRate();

		mResumeObject     = null;
		mAppearDirection  = 1.0f;
		mIsBoot           = false;
		mAppearance       = false;
		mDisappearance    = false;
		
		mIsBackground     = true;
		mIsBackButton     = true;
		
		// Starts fully off-screen to the left, one menu width away.
		mRootRect.x       = -480;
		mRootRect.y       = 0;
		mRootRect.width   = 480;
		mRootRect.height  = 800;

		mBackgroundRect.x      = 0;
		mBackgroundRect.y      = 0;
		mBackgroundRect.width  = BaseTextures.Background.width;
		mBackgroundRect.height = BaseTextures.Background.height;

		mTitleRect.x      = 0;
		mTitleRect.y      = 0;
		mTitleRect.width  = BaseTextures.Title.width;
		mTitleRect.height = BaseTextures.Title.height;

		mBackButtonRect.x      = 12;
		mBackButtonRect.y      = 12;
		mBackButtonRect.width  = BackButton.button.normal.background.width;
		mBackButtonRect.height = BackButton.button.normal.background.height;
	}

	protected void Update()
	{
        if( !mIsBoot )
        {
            return;
        }
        
        ResolutionAdjustment.CalculateScreenRate();
        
		if( mAppearance )
		{
			Appear();
		}

		if( mDisappearance )
		{
			Disappear();
		}
		
		// GetKey is true on every frame the key is held, but IsControl turns false after the first
		// call, so only one slide-out starts.
		if( EscapeBack && Input.GetKey( KeyCode.Escape ) && IsControl() )
		{
			OnBackButton();
		}
	}
	
	public void OnBackButton()
	{
		mResumeObject.BroadcastMessage( "OnMenuDisappear", SendMessageOptions.DontRequireReceiver );
		mDisappearance = true;
        SendMessage( "OnDisappear", SendMessageOptions.DontRequireReceiver );
        Sounds.Play( Sounds.SE_MENU_DISAPPEAR );
	}

	void OnGUI()
	{
        if( !mIsBoot )
        {
            return;
        }

		GUI.depth = Depth;

		CustomGUI.BeginGroup( mRootRect );
		{
			// The button is hit-tested before anything is drawn, and its texture is drawn again
			// after the subclass content and title so it stays on top.
			if( mIsBackButton && CustomGUI.Button( mBackButtonRect, BackButton.button ) && IsControl() )
			{
				OnBackButton();
			}
			
			if( mIsBackground )
			{
				CustomGUI.DrawTexture( mBackgroundRect, BaseTextures.Background );
			}

            SendMessage( "OnRenderGUI", SendMessageOptions.DontRequireReceiver );
			
			CustomGUI.DrawTexture( mTitleRect, BaseTextures.Title );
		
			// Draw Back Button
			CustomGUI.DrawTexture( mBackButtonRect, BackButton.button.normal.background );
            
            SendMessage( "OnPostRenderGUI", SendMessageOptions.DontRequireReceiver );
		}
		CustomGUI.EndGroup();
	}
	
	void Appear()
	{
		mRootRect.x += Common.MENU_SLIDE_SPEED * mAppearDirection;
		// Multiplying by the direction lets one test handle both sides; e.g. with direction -1, x
		// runs from 480 down to 0.
		if( mRootRect.x * mAppearDirection >= 0 )
		{
			mRootRect.x  = 0;
			mAppearance = false;
            SendMessage( "OnAppearFinish", SendMessageOptions.DontRequireReceiver );
			mResumeObject.BroadcastMessage( "OnMenuAppearFinish", SendMessageOptions.DontRequireReceiver );
		}
	}

	void Disappear()
	{
		mRootRect.x -= Common.MENU_SLIDE_SPEED * mAppearDirection;
		// Slides back out the same side it came in, stops at -480 × direction, and clears the boot
		// flag so Update and OnGUI go idle.
		if( mRootRect.x * mAppearDirection <= -480 )
		{
			mRootRect.x       = -480 * mAppearDirection;
			mIsBoot           = false;
            mDisappearance    = false;
            SendMessage( "OnDisappearFinish", SendMessageOptions.DontRequireReceiver );
			// The resume object is told before the reference is cleared; after this, IsControl
			// stays false until the next Boot.
			mResumeObject.SendMessage( "Resume", name );
			mResumeObject     = null;
		}
	}
}
