/*
 * Keeps a static play-coin balance from 0 to 999 that regenerates while below HEAL_MAX, and drives
 * the coin HUD. Initialize must supply the last heal time before any regeneration runs. Update
 * then adds coins based on the elapsed time and refreshes the count, countdown and no-coin
 * indicator, which it finds among the children by name.
 */
using System;
using UnityEngine;

public class PlayCoin : MonoBehaviour
{
	public const int MAX					= 999;

	public const int HEAL_MAX				= 3;
	public const int HEAL_SECONDS_ON		= 600;		// 10min.
	public const int HEAL_SECONDS_OFF		= 3600;		// 1h.

	public const string LAST_HEAL_TIME_STAMP = "LastHealTimeStamp";

	private GUIText		mCount;
	private GUIText		mSeconds;
	private GUITexture	mNoCoin;
	
	private SnapShootingManager mSnap;

	public GameObject mShop;
	
	GuiFix	mGUIFix;

	private static int			sPlayCoin;
	private static DateTime		sPreviousTime;
	
	public static void Initialize( DateTime iPreviousQuitTime ) {
		sIsInitialize = true;
		sPreviousTime = iPreviousQuitTime;
	}

	static bool sIsInitialize = false;
	
	public static void Set( int iCoin ) {

		sPlayCoin = Mathf.Clamp( iCoin, 0, MAX );

	}
	
	public static int Get() {

		return sPlayCoin;
		
	}

	public static int Add( int iCoin ) {
		
		int previous = Get();
		Set( previous + iCoin );
		// Returns the amount actually applied after clamping; e.g. at 998, Add(5) stores 999 and
		// returns 1.
		return Get() - previous;

	}

	public static DateTime GetPreviousHealTime() {
		return sPreviousTime;
	}
	
	public static bool IsHealing() {
		return sPlayCoin < HEAL_MAX;
	}
	
	public static int GetHealRemainingSeconds() {
		if ( !sIsInitialize ) {
			return HEAL_SECONDS_ON;
		}
		TimeSpan elapsed = DateTime.Now - sPreviousTime;
		// Counts down from the last heal; e.g. 125 seconds after it, 475 remain.
		return HEAL_SECONDS_ON - (int) elapsed.TotalSeconds;
	}
	
	public static int Heal( int iCount ) {
		
		// The timestamp moves on every call, even when nothing is added. Because Heal(0) runs each
		// frame at full, the countdown starts from the moment coins drop below HEAL_MAX.
		sPreviousTime = DateTime.Now;
		
		if ( iCount >= 0 && Get() < HEAL_MAX ) {
			// Caps the gain at the gap to HEAL_MAX; e.g. with 1 coin, Heal(5) adds 2.
			return Add( Mathf.Min( HEAL_MAX - Get(), iCount ) );
		}
		
		return 0;
	}

	void Awake()
    {
        mCount   = null;
        mSeconds = null;
        mNoCoin  = null;
	}
	
	void Start()
	{
        Transform[] children = GetComponentsInChildren<Transform>();
        for( int i = 0; i < children.Length; i ++ )
        {
            if( children[i].name == "Count" )
            {
                mCount = children[i].gameObject.guiText;
            }
            else if( children[i].name == "Seconds" )
            {
                mSeconds = children[i].gameObject.guiText;
            }
            else if( children[i].name == "NoCoin" )
            {
                mNoCoin = children[i].gameObject.guiTexture;
            }
			else if( children[i].name == "Base" )
			{
				mGUIFix = children[i].gameObject.GetComponent<GuiFix>();
			}
			
        }
        
        mSnap = GameObject.FindWithTag( "SnapShootingManager" ).GetComponent<SnapShootingManager>();
	}

	void Update()
	{
		if( !sIsInitialize )
		{
			return;
		}
		
		if( IsHealing() )
		{
			TimeSpan span = DateTime.Now - sPreviousTime;
			int seconds = (int)span.TotalSeconds;
			if( seconds >= HEAL_SECONDS_ON )
			{
				// Once 600 seconds have passed, at least one coin is granted, with more only per
				// full hour; e.g. 7300 seconds grants 2.
				Heal( Mathf.Max( seconds / HEAL_SECONDS_OFF, 1 ) );
			}
		}
		else
		{
			Heal( 0 );
		}

		mCount.text = sPlayCoin.ToString();
		if( IsHealing() )
		{
			mSeconds.text = GetHealRemainingSeconds().ToString();
		}
		else
		{
			mSeconds.text = string.Empty;
		}
		
		// Shown only when there are no coins, no cartridge bullets, no current or shop special
		// bullet, and snap shooting is idle. From level 20 it also loops the shop animation.
		mNoCoin.enabled = sPlayCoin == 0 && Cartridge.GetBulletCount() == 0 && SpecialBullet.GetCurrent() == null && !SpecialBullet.IsShopSpecial() && mSnap.IsPlaying() == false;
		if ( mNoCoin.enabled && PlayerLevel.Get() >= 20 && mShop.animation.isPlaying == false) {
			mShop.animation.wrapMode = WrapMode.Loop;
			mShop.animation.Play("Shop_ScaleUpDown");	
		}
		
		if( !animation.isPlaying ) {
			// 何故か、親のBaseが回転しなくて一回のみ再度設定する
			if( !mGUIFix.Fixed ) {
				mGUIFix.FixGui();
			}
		} else {
			// While this object's animation plays, the fix is marked stale, so it is reapplied
			// once after the animation stops.
			mGUIFix.Fixed = false;
		}
	}
	
	public void OnChargeBullets()
	{
		animation.Play( "Coin_Action" );
	}
}
