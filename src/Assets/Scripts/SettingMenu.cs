/*
 * Settings screen with five on/off rows: sleep, horizontal reversal, vertical reversal, music mute
 * and sound-effect mute, each read from and written to GameManager. OnAppear loads the textures
 * and binds them to the skins. OnRenderGUI reads their sizes every frame, so it relies on OnAppear
 * having run. mStatus records which help popup is open, and while one is open the toggles ignore
 * clicks.
 */
using UnityEngine;

public class SettingMenu : Menu
{
	private const int XPoint = 10;
	private const int YPoint = 140;
	private const int Height = 32;

	public GUISkin OptionSwitchOn;
	public GUISkin OptionSwitchOff;
	public GUISkin OptionSleep;
	public GUISkin OptionGyroX;
	public GUISkin OptionGyroY;
	
	public GUISkin OptionSleepHelp;
	public GUISkin OptionGyroXHelp;
	public GUISkin OptionGyroYHelp;
	
	/// <summary>
	/// Slots 0 to 4 are row labels, 5 and 6 the on and off switch images, and 7 to 9 the help
	/// popups; the slots do not follow the file numbers.
	/// </summary>
	private Texture2D[] SetTexture = new Texture2D[10];
	
	public int XHelpPos = 0;
	public int YHelpPos = 0;
	
	/// <summary>
	/// 0 means no popup; 1, 2 and 3 mean the sleep, horizontal or vertical help is shown.
	/// </summary>
	private int mStatus;
	/// <summary>
	/// Set only when a touch begins while a popup is open, so the touch that opened the popup
	/// cannot close it when it ends.
	/// </summary>
	private bool mTouchBegan;
	
	private void UpdateStatus()
	{
	}
	
	// Use this for initialization
	void Awake ()
	{
		mStatus = 0;
		mTouchBegan = false;
	  base.Awake();
		// Places the back button with its right edge at x 468 and its top at y 12, sized to its
		// texture.
		mBackButtonRect.x = 468 - BackButton.button.normal.background.width;
		mBackButtonRect.y = 12;
		mBackButtonRect.width = BackButton.button.normal.background.width;
		mBackButtonRect.height = BackButton.button.normal.background.height;
	}
	
	void Start () {
		for(int i=0;i<SetTexture.Length;i++)
		{
			SetTexture[i] = null;
		}
		UpdateStatus();
	}
	
	/// <summary>
	/// Raises the render GUI event.
	/// </summary>
	private void OnRenderGUI()
	{
		GUIStyle currentStyle;
		Rect tBackgroundRect = GetBackgroundRect();
		
		//Setting
		int textureIndex;
		
		//Sleeping
		textureIndex = GameManager.GetPlayingSleeping();
    // Style follows the stored value: 0 shows the off image, anything else the on image.
    currentStyle = OptionSwitchOn.button;
		if(textureIndex == 0){
			currentStyle = OptionSwitchOff.button;
		}
		// Rows step down from YPoint by Height plus the first label's height, and each switch sits
		// just right of its label. With a 40-pixel label, row 2 sits at (32 + 40) * 2 + 140 = 284.
		if(CustomGUI.Button(new Rect(XPoint+SetTexture[0].width,(Height+SetTexture[0].height)*0+YPoint,SetTexture[5].width,SetTexture[5].height), currentStyle))
		{
			// Clicks are ignored while a help popup is open.
			if(mStatus == 0)
			{
				if(textureIndex == 0){
					GameManager.SetPlayingSleeping(1);
				}else{
					GameManager.SetPlayingSleeping(0);
				}
			}
		}
		
		//GyroX
		textureIndex = GameManager.GetHorizonRevers();
		currentStyle = OptionSwitchOn.button;
		if(textureIndex == 0){
			currentStyle = OptionSwitchOff.button;
		}
		if(CustomGUI.Button(new Rect(XPoint+SetTexture[1].width,(Height+SetTexture[0].height)*1+YPoint,SetTexture[5].width,SetTexture[5].height), currentStyle))
		{
			if(mStatus == 0)
			{
				if(textureIndex == 0){
					GameManager.SetHorizonRevers(1);
				}else{
					GameManager.SetHorizonRevers(0);
				}
			}
		}
		
		//GyroY
		textureIndex = GameManager.GetVerticalRevers();
		currentStyle = OptionSwitchOn.button;
		if(textureIndex == 0){
			currentStyle = OptionSwitchOff.button;
		}
		if(CustomGUI.Button(new Rect(XPoint+SetTexture[2].width,(Height+SetTexture[0].height)*2+YPoint,SetTexture[5].width,SetTexture[5].height), currentStyle))
		{
			if(mStatus == 0)
			{
				if(textureIndex == 0){
					GameManager.SetVerticalRevers(1);
				}else{
					GameManager.SetVerticalRevers(0);
				}
			}
		}
		
		//BGM
		textureIndex = GameManager.GetBGMMute();
		// The mute rows invert the mapping: 0, meaning not muted, shows the on image.
		currentStyle = OptionSwitchOff.button;
		if(textureIndex == 0){
			currentStyle = OptionSwitchOn.button;
		}
		if(CustomGUI.Button(new Rect(XPoint+SetTexture[3].width,(Height+SetTexture[0].height)*3+YPoint,SetTexture[5].width,SetTexture[5].height), currentStyle))
		{
			if(mStatus == 0)
			{
				// Unmuting resumes the music and starts the track named Normal; muting only pauses
				// it.
				if(textureIndex == 1){
					GameManager.SetBGMMute(0);
					Sounds.PauseBGM(false);
					Sounds.PlayBGM("Normal");
				}else{
					GameManager.SetBGMMute(1);
					Sounds.PauseBGM(true);
				}
			}
		}
		
		//Sound
		textureIndex = GameManager.GetSEMute();
		currentStyle = OptionSwitchOff.button;
		if(textureIndex == 0){
			currentStyle = OptionSwitchOn.button;
		}
		if(CustomGUI.Button(new Rect(XPoint+SetTexture[4].width,(Height+SetTexture[0].height)*4+YPoint,SetTexture[5].width,SetTexture[5].height), currentStyle))
		{
			if(mStatus == 0)
			{
				if(textureIndex == 1){
					GameManager.SetSEMute(0);
				}else{
					GameManager.SetSEMute(1);
				}
			}
		}
		
		// Closes an open popup on any full tap: a Began followed by an Ended while the popup is
		// open.
		if(mStatus != 0 && Input.touchCount > 0)
		{
			Touch t = Input.GetTouch(0);
		
			if(t.phase == TouchPhase.Ended)
			{
				if(mTouchBegan == true)
				{
					mStatus = 0;
				}
				mTouchBegan = false;
			}
			else if(t.phase == TouchPhase.Began)
			{
				mTouchBegan = true;
			}
		}
		
		//Setting
		if(CustomGUI.Button(new Rect(XPoint,(Height+SetTexture[0].height)*0+YPoint,SetTexture[0].width,SetTexture[0].height), OptionSleep.button))
		{
			// Tapping a label opens its help popup only when none is open.
			if(mStatus == 0)
			{
				mStatus = 1;
			}
		}
		
		if(CustomGUI.Button(new Rect(XPoint,(Height+SetTexture[0].height)*1+YPoint,SetTexture[1].width,SetTexture[1].height), OptionGyroX.button))
		{
			if(mStatus == 0)
			{
				mStatus = 2;
			}
		}
		
		if(CustomGUI.Button(new Rect(XPoint,(Height+SetTexture[0].height)*2+YPoint,SetTexture[2].width,SetTexture[2].height), OptionGyroY.button))
		{
			if(mStatus == 0)
			{
				mStatus = 3;
			}
		}
		
		// The popup is drawn as a button at the row's position shifted by XHelpPos and YHelpPos;
		// pressing it closes the popup.
		if(mStatus == 1)
		{
			if(CustomGUI.Button(new Rect(XPoint+XHelpPos,(Height+SetTexture[0].height)*0+YPoint+YHelpPos,SetTexture[9].width,SetTexture[9].height), OptionSleepHelp.button))
			{
				mStatus = 0;
			}
		}
		if(mStatus == 2)
		{
			if(CustomGUI.Button(new Rect(XPoint+XHelpPos,(Height+SetTexture[0].height)*1+YPoint+YHelpPos,SetTexture[7].width,SetTexture[7].height), OptionGyroXHelp.button))
			{
				mStatus = 0;
			}
		}
		if(mStatus == 3)
		{
			if(CustomGUI.Button(new Rect(XPoint+XHelpPos,(Height+SetTexture[0].height)*2+YPoint+YHelpPos,SetTexture[8].width,SetTexture[8].height), OptionGyroYHelp.button))
			{
				mStatus = 0;
			}
		}
		
		// The music and sound rows have plain texture labels drawn inside the background group,
		// unlike the clickable labels above.
		CustomGUI.BeginGroup(tBackgroundRect);
		
		CustomGUI.DrawTexture(new Rect(XPoint,(Height+SetTexture[0].height)*3+YPoint,SetTexture[3].width,SetTexture[3].height),SetTexture[3]);
		CustomGUI.DrawTexture(new Rect(XPoint,(Height+SetTexture[0].height)*4+YPoint,SetTexture[4].width,SetTexture[4].height),SetTexture[4]);

    CustomGUI.EndGroup();
	}
	
	void OnAppear()
	{
		// Each texture is loaded only once; later appearances reuse the cached one.
		if(SetTexture[0] == null)
		{
			SetTexture[0] = (Texture2D)Resources.Load("GUI/GUI_SET_000_m00");
		}
		if(SetTexture[1] == null)
		{
			SetTexture[1] = (Texture2D)Resources.Load("GUI/GUI_SET_001_m00");
		}
		if(SetTexture[2] == null)
		{
			SetTexture[2] = (Texture2D)Resources.Load("GUI/GUI_SET_002_m00");
		}
		if(SetTexture[3] == null)
		{
			SetTexture[3] = (Texture2D)Resources.Load("GUI/GUI_SET_003_m00");
		}
		if(SetTexture[4] == null)
		{
			SetTexture[4] = (Texture2D)Resources.Load("GUI/GUI_SET_004_m00");
		}
		if(SetTexture[5] == null)
		{
			SetTexture[5] = (Texture2D)Resources.Load("GUI/GUI_SET_008_m00");
		}
		if(SetTexture[6] == null)
		{
			SetTexture[6] = (Texture2D)Resources.Load("GUI/GUI_SET_009_m00");
		}
		if(SetTexture[7] == null)
		{
			SetTexture[7] = (Texture2D)Resources.Load("GUI/GUI_SET_005_m00");
		}
		if(SetTexture[8] == null)
		{
			SetTexture[8] = (Texture2D)Resources.Load("GUI/GUI_SET_006_m00");
		}
		if(SetTexture[9] == null)
		{
			SetTexture[9] = (Texture2D)Resources.Load("GUI/GUI_SET_007_m00");
		}
		
		// Normal and hover share one image, so the buttons do not change look under the pointer.
		OptionSwitchOn.button.normal.background = SetTexture[5];
		OptionSwitchOn.button.hover.background = SetTexture[5];
		OptionSwitchOff.button.normal.background = SetTexture[6];
		OptionSwitchOff.button.hover.background = SetTexture[6];
		OptionSleep.button.normal.background = SetTexture[0];
		OptionSleep.button.hover.background = SetTexture[0];
		
		OptionGyroX.button.normal.background = SetTexture[1];
		OptionGyroX.button.hover.background = SetTexture[1];
		OptionGyroY.button.normal.background = SetTexture[2];
		OptionGyroY.button.hover.background = SetTexture[2];
		
		OptionSleepHelp.button.normal.background = SetTexture[9];
		OptionSleepHelp.button.hover.background = SetTexture[9];
		OptionGyroXHelp.button.normal.background = SetTexture[7];
		OptionGyroXHelp.button.hover.background = SetTexture[7];
		OptionGyroYHelp.button.normal.background = SetTexture[8];
		OptionGyroYHelp.button.hover.background = SetTexture[8];

		// Set起動時状態反映
		UpdateStatus();
	}
	
	
	void OnDisappear()
	{
		// Leaving the screen closes any open popup so it is not shown on the next visit.
		mStatus = 0;
	}
}
