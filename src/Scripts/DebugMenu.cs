/*
 * A scrollable debug menu that shows the game's core values as editable text, buttons and toggles.
 * OnAppear copies the live state into string buffers, and OnRenderGUI draws them every frame and
 * lets the user edit them. OnDisappear parses the buffers back into the game. FlickScroll, which
 * sits on the same object, moves the whole column by sending OnScroll, and that scrolling is on
 * only between OnAppearFinish and OnDisappear. Gun, bullet, toggle and reset buttons act at once.
 * Typed values take effect only when the menu disappears.
 */
using UnityEngine;

public class DebugMenu : Menu
{
	public StageFont DebugMenuFont;
	public Color DebugMenuFontColor;

	/// <summary>
	/// Found in Start on this same object. Its OnScroll messages move mGroupRect.y.
	/// </summary>
	private FlickScroll mFlickScroll;
	private Rect mGroupRect;
	private float mScrollMin;
	private float mScrollMax;
	private GUIStyle mStyle;
	
	/// <summary>
	/// Text buffers for the editable values. They stay null until OnAppear fills them from the game
	/// state, and they are parsed back only in OnDisappear.
	/// </summary>
	private string mPlayCoin;
	private string mBulletCount;
	private string mGamePoint;
	private string mLevel;
	private string mExp;
	/// <summary>
	/// Parallel arrays indexed by mSpecialBulletIndex. Slot 0 is "None" with ID 0, and slots 1..n
	/// mirror SpecialBullet.GetTypes().
	/// </summary>
	private int[] mSpecialBulletIDs;
	private string[] mSpecialBulletNames;
	private int mSpecialBulletIndex;
	private string mQuest;
	private string mPrizeID_1;
	private string mPrizeID_2;
	private Swing mSwing;
	private string mShopSpecialCount;
	
	private void Awake()
	{
		base.Awake();
		
		mFlickScroll = null;
		
		DebugMenuFont.IsChanged();
		mStyle = new GUIStyle();
		mStyle.font = DebugMenuFont.GetCurrent();
		mStyle.normal.textColor = DebugMenuFontColor;
		
		Rect aTitleRect = GetTitleRect();
		mGroupRect.x = 0.0f;
		mGroupRect.y = (aTitleRect.y + aTitleRect.height);
		mGroupRect.width = 480.0f;
		mGroupRect.height = 1600.0f;
		// The group is 1600 tall, so its top may scroll from the title's bottom edge up to 800 -
		// 1600 = -800, where its bottom edge sits at 800. For example, a title ending at 100 gives
		// y in [-800, 100]. The min is capped at the max so the Clamp range is never inverted.
		mScrollMin = 800.0f - mGroupRect.height;
		mScrollMax = mGroupRect.y;
		if(mScrollMin > mScrollMax)
		{
			mScrollMin = mScrollMax;
		}
		
		mPlayCoin = null;
		mBulletCount = null;
		mGamePoint = null;
		mLevel = null;
		mExp = null;
		mSpecialBulletIDs = null;
		mSpecialBulletNames = null;
		mSpecialBulletIndex = 0;
		mQuest = null;
		mPrizeID_1 = null;
		mPrizeID_2 = null;
		mSwing = null;
		mShopSpecialCount = null;
	}
	
	private void Start()
	{
		mFlickScroll = GetComponent<FlickScroll>();
	}
		
	/// <summary>
	/// Lays out one column inside the scrolling group. Every row starts at x = 8, and the next row
	/// begins 8 below the current row's height. A text row has a 192-wide label at x 8 and a
	/// 256-wide field at x 200, which ends at 456. This method reads mSpecialBulletIDs and mSwing,
	/// so OnAppear must have run first.
	/// </summary>
	private void OnRenderGUI()
	{
		CustomGUI.BeginGroup(mGroupRect);
		{
			Rect aRect = new Rect();
			aRect.x = 8.0f;
			aRect.y = 8.0f;
			aRect.width = 128.0f;
			aRect.height = 64.0f;
			// Right-aligns the Quit button: 480 - (128 + 8) = 344.
			aRect.x = (480.0f - (aRect.width + 8.0f));
			if(CustomGUI.Button(aRect, "Quit"))
			{
				Application.Quit();
			}
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 192.0f;
			aRect.height = 32.0f;
			// mStyle is shared by every label and field, so its alignment is set again before each
			// widget.
			mStyle.alignment = TextAnchor.MiddleLeft;
			CustomGUI.Label(aRect, "PlayCoin", mStyle);
			aRect.x += aRect.width;
			aRect.width = 256.0f;
			mStyle.alignment = TextAnchor.MiddleRight;
			mPlayCoin = CustomGUI.TextField(aRect, mPlayCoin, mStyle);
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 192.0f;
			aRect.height = 32.0f;
			mStyle.alignment = TextAnchor.MiddleLeft;
			CustomGUI.Label(aRect, "BulletCount", mStyle);
			aRect.x += aRect.width;
			aRect.width = 256.0f;
			mStyle.alignment = TextAnchor.MiddleRight;
			mBulletCount = CustomGUI.TextField(aRect, mBulletCount, mStyle);
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 192.0f;
			aRect.height = 32.0f;
			mStyle.alignment = TextAnchor.MiddleLeft;
			CustomGUI.Label(aRect, "GamePoint", mStyle);
			aRect.x += aRect.width;
			aRect.width = 256.0f;
			mStyle.alignment = TextAnchor.MiddleRight;
			mGamePoint = CustomGUI.TextField(aRect, mGamePoint, mStyle);
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 192.0f;
			aRect.height = 32.0f;
			mStyle.alignment = TextAnchor.MiddleLeft;
			CustomGUI.Label(aRect, "Level", mStyle);
			aRect.x += aRect.width;
			aRect.width = 256.0f;
			mStyle.alignment = TextAnchor.MiddleRight;
			mLevel = CustomGUI.TextField(aRect, mLevel, mStyle);
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 192.0f;
			aRect.height = 32.0f;
			mStyle.alignment = TextAnchor.MiddleLeft;
			CustomGUI.Label(aRect, "Exp", mStyle);
			aRect.x += aRect.width;
			aRect.width = 256.0f;
			mStyle.alignment = TextAnchor.MiddleRight;
			mExp = CustomGUI.TextField(aRect, mExp, mStyle);
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 192.0f;
			aRect.height = 64.0f;
			mStyle.alignment = TextAnchor.MiddleLeft;
			// Gun and bullet changes apply at once, unlike the text fields.
			CustomGUI.Label(aRect, Upgrade.GetCurrentGun().Object.name, mStyle);
			aRect.x += aRect.width;
			aRect.width = 128.0f;
			if(CustomGUI.Button(aRect, "Upgrade"))
			{
				Upgrade.UpgradeGun(true);
			}
			aRect.x += (aRect.width + 8.0f);
			if(CustomGUI.Button(aRect, "Downgrade"))
			{
				Upgrade.DowngradeGun();
			}
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 192.0f;
			aRect.height = 64.0f;
			mStyle.alignment = TextAnchor.MiddleLeft;
			CustomGUI.Label(aRect, Upgrade.GetCurrentBullet().Object.name, mStyle);
			aRect.x += aRect.width;
			aRect.width = 128.0f;
			if(CustomGUI.Button(aRect, "Upgrade"))
			{
				Upgrade.UpgradeBullet(true);
			}
			aRect.x += (aRect.width + 8.0f);
			if(CustomGUI.Button(aRect, "Downgrade"))
			{
				Upgrade.DowngradeBullet();
			}
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 192.0f;
			aRect.height = 64.0f;
			mStyle.alignment = TextAnchor.MiddleLeft;
			CustomGUI.Label(aRect, "SpecialBullet", mStyle);
			aRect.x += aRect.width;
			aRect.width = 256.0f;
			// The column count equals the option count, so every choice sits in one row of the
			// 256-wide cell.
			mSpecialBulletIndex = CustomGUI.SelectionGrid(aRect, mSpecialBulletIndex, mSpecialBulletNames, mSpecialBulletIDs.Length);
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 192.0f;
			aRect.height = 32.0f;
			mStyle.alignment = TextAnchor.MiddleLeft;
			CustomGUI.Label(aRect, "Quest", mStyle);
			aRect.x += aRect.width;
			aRect.width = 256.0f;
			mStyle.alignment = TextAnchor.MiddleRight;
			mQuest = CustomGUI.TextField(aRect, mQuest, mStyle);
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 192.0f;
			aRect.height = 32.0f;
			mStyle.alignment = TextAnchor.MiddleLeft;
			CustomGUI.Label(aRect, "PrizeID 1", mStyle);
			aRect.x += aRect.width;
			aRect.width = 256.0f;
			mStyle.alignment = TextAnchor.MiddleRight;
			mPrizeID_1 = CustomGUI.TextField(aRect, mPrizeID_1, mStyle);
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 192.0f;
			aRect.height = 32.0f;
			mStyle.alignment = TextAnchor.MiddleLeft;
			CustomGUI.Label(aRect, "PrizeID 2", mStyle);
			aRect.x += aRect.width;
			aRect.width = 256.0f;
			mStyle.alignment = TextAnchor.MiddleRight;
			mPrizeID_2 = CustomGUI.TextField(aRect, mPrizeID_2, mStyle);
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 320.0f;
			aRect.height = 64.0f;
			mStyle.alignment = TextAnchor.MiddleLeft;
			CustomGUI.Label(aRect, "All Prize Collected", mStyle);
			aRect.x += aRect.width;
			aRect.width = 128.0f;
			// The button shows the current flag as its label and flips the flag on click.
			if(CustomGUI.Button(aRect, GameState.Get(GameState.ALL_COLLECTED).ToString()))
			{
				GameState.Set(GameState.ALL_COLLECTED, (GameState.Get(GameState.ALL_COLLECTED) == false));
			}
			
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 320.0f;
			aRect.height = 64.0f;
			mStyle.alignment = TextAnchor.MiddleLeft;
			CustomGUI.Label(aRect, "Swing", mStyle);
			aRect.x += aRect.width;
			aRect.width = 128.0f;
			// Toggles the Swing component that OnAppear found under GameMain.
			if(CustomGUI.Button(aRect, mSwing.enabled.ToString()))
			{
				mSwing.enabled = (mSwing.enabled == false);
			}
			
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 320.0f;
			aRect.height = 64.0f;
			mStyle.alignment = TextAnchor.MiddleLeft;
			CustomGUI.Label(aRect, "Unlimited Special Zone", mStyle);
			aRect.x += aRect.width;
			aRect.width = 128.0f;
			if(CustomGUI.Button(aRect, GameState.Get(GameState.UNLIMITED_SPECIAL_ZONE).ToString()))
			{
				GameState.Set(GameState.UNLIMITED_SPECIAL_ZONE, (GameState.Get(GameState.UNLIMITED_SPECIAL_ZONE) == false));
			}
			
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 192.0f;
			aRect.height = 32.0f;
			mStyle.alignment = TextAnchor.MiddleLeft;
			CustomGUI.Label(aRect, "Shop Special Count", mStyle);
			aRect.x += aRect.width;
			aRect.width = 256.0f;
			mStyle.alignment = TextAnchor.MiddleRight;
			mShopSpecialCount = CustomGUI.TextField(aRect, mShopSpecialCount, mStyle);
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 128.0f;
			aRect.height = 64.0f;
			if(CustomGUI.Button(aRect, "Reset Game"))
			{
				// After the reset, OnAppear reloads every buffer and the scroll position. Without
				// it, OnDisappear would write the pre-reset edits back over the reset state.
				GameObject.FindWithTag("GameManager").SendMessage("ResetGame");
				OnAppear();
			}
			aRect.x = 8.0f;
			aRect.y += (aRect.height + 8.0f);
			
			aRect.width = 128.0f;
			aRect.height = 64.0f;
			if(CustomGUI.Button(aRect, "SnapShoot cleard"))
			{
				// Every snap shooting rank from 0 to RANK.NUM - 1 gets clear 1 and star 2.
				for( int i = 0; i < (int)SnapShootingParam.RANK.NUM; ++i )
				{
					GameManager.SetSnapShootingClear( i, 1 );
					GameManager.SetSnapShootingStar(i, 2);
				}
			}
		}
		CustomGUI.EndGroup();
	}
	
	/// <summary>
	/// Receives FlickScroll's negated velocity. For example, y 100 with velocity -30 becomes 70,
	/// and any result past the limits is clamped.
	/// </summary>
	private void OnScroll(float iVelocity)
	{
		mGroupRect.y = Mathf.Clamp(mGroupRect.y + iVelocity, mScrollMin, mScrollMax);
	}
	
	/// <summary>
	/// Scrolls back to the top and snapshots the current values into the buffers. It is also called
	/// again after Reset Game.
	/// </summary>
	private void OnAppear()
	{
		mGroupRect.y = mScrollMax;
		
		mPlayCoin = PlayCoin.Get().ToString();
		mBulletCount = Cartridge.GetBulletCount().ToString();
		mGamePoint = GamePoint.Get().ToString();
		mLevel = PlayerLevel.Get().ToString();
		mExp = PlayerLevel.GetExp().ToString();
		
		SpecialBullet.SType[] aTypeList = SpecialBullet.GetTypes();
		mSpecialBulletIDs = new int[aTypeList.Length + 1];
		mSpecialBulletNames = new string[aTypeList.Length + 1];
		mSpecialBulletIndex = 0;
		mSpecialBulletIDs[0] = 0;
		mSpecialBulletNames[0] = "None";
		SpecialBullet.SType aCurrent = SpecialBullet.GetCurrent();
		for(int i = 0; i < aTypeList.Length; ++i)
		{
			mSpecialBulletIDs[i + 1] = aTypeList[i].ID;
			mSpecialBulletNames[i + 1] = aTypeList[i].Name;
			// Selects the row whose ID matches the current special bullet. With no current bullet
			// or no match, the index stays 0 ("None").
			if(aCurrent != null && aCurrent.ID == aTypeList[i].ID)
			{
				mSpecialBulletIndex = (i + 1);
			}
		}
		
		// Quest has no read-back and always starts as "-1", which is what OnDisappear passes to
		// SetQuest unless the user edits it.
		mQuest = "-1";
		mPrizeID_1 = GameManager.GetGeneratorPrizeID(1).ToString();
		mPrizeID_2 = GameManager.GetGeneratorPrizeID(2).ToString();
		mShopSpecialCount = SpecialBullet.GetShopSpecialCount().ToString();
		mSwing = GameObject.Find("GameMain").GetComponentInChildren<Swing>();
	}
	
	private void OnAppearFinish()
	{
		mFlickScroll.Enable = true;
	}
	
	/// <summary>
	/// Stops and disables scrolling, then writes every buffer back. Each value is parsed on its
	/// own, so text that is not an int or is out of int range skips only that value while the rest
	/// still apply.
	/// </summary>
	private void OnDisappear()
	{
		mFlickScroll.Stop();
		mFlickScroll.Enable = false;
		
		try
		{
		    PlayCoin.Set(int.Parse(mPlayCoin));
		}
		catch (System.FormatException)
		{
		}
		catch (System.OverflowException)
		{
		}
		try
		{
		    Cartridge.SetBulletCount(int.Parse(mBulletCount));
		}
		catch (System.FormatException)
		{
		}
		catch (System.OverflowException)
		{
		}
		try
		{
			GamePoint.Set(int.Parse(mGamePoint));
		}
		catch (System.FormatException)
		{
		}
		catch (System.OverflowException)
		{
		}
		try
		{
			PlayerLevel.Set(int.Parse(mLevel));
		}
		catch (System.FormatException)
		{
		}
		catch (System.OverflowException)
		{
		}
		try
		{
			PlayerLevel.SetExp(int.Parse(mExp));
		}
		catch (System.FormatException)
		{
		}
		catch (System.OverflowException)
		{
		}
		// Uses the grid index directly, so choosing "None" sets ID 0.
		SpecialBullet.SetCurrent(mSpecialBulletIDs[mSpecialBulletIndex]);
		try
		{
			GameObject.FindWithTag("QuestManager").GetComponent<QuestManager>().SetQuest(int.Parse(mQuest));
		}
		catch (System.FormatException)
		{
		}
		catch (System.OverflowException)
		{
		}
		// Sent after coins, bullets, points, level, exp, special bullet and quest are written, but
		// before the prize IDs and shop count.
		GameObject.FindWithTag("GameMain").BroadcastMessage("OnUpgrade");
		try
		{
			GameManager.SetGeneratorPrizeID(1, int.Parse(mPrizeID_1));
		}
		catch (System.FormatException)
		{
		}
		catch (System.OverflowException)
		{
		}
		try
		{
			GameManager.SetGeneratorPrizeID(2, int.Parse(mPrizeID_2));
		}
		catch (System.FormatException)
		{
		}
		catch (System.OverflowException)
		{
		}
		try
		{
			SpecialBullet.SetShopSpecialCount(int.Parse(mShopSpecialCount));
		}
		catch (System.FormatException)
		{
		}
		catch (System.OverflowException)
		{
		}
		
		// Only generators 1 and 2, whose prize IDs were just written, are resumed.
		GameObject[] aObjectList = GameObject.FindGameObjectsWithTag("PrizeGenerator");
		for(int i = 0; i < aObjectList.Length; ++i)
		{
			PrizeGenerator aPrizeGenerator = aObjectList[i].GetComponent<PrizeGenerator>();
			if(aPrizeGenerator.ID == 1 || aPrizeGenerator.ID == 2)
			{
				aPrizeGenerator.Resume();
			}
		}
	}
}
