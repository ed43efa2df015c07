/*
 * Shop screen showing six product buttons below the title: four coin packs, a bazooka and an ad
 * removal. Pressing a button passes its index, 0 to 5, to Native.RequestPurchase. addItem hands a
 * product label to the ShopReceiver and closes the screen. Leaving the screen turns ads back on.
 */
using UnityEngine;
using System;

public class ShoppingMall : Menu{

	//=========================================================================
	// Constant Members
	//=========================================================================
	//=========================================================================
	// Flags and Enums
	//=========================================================================
	//=========================================================================
	// Variables
	//=========================================================================
	
	public TextureParameters Textures;
	/// <summary>
	/// Inspector offsets for each button: x is absolute, while y is counted from the bottom of the
	/// title.
	/// </summary>
	public Vector2 Coin000Position;
	public Vector2 Coin001Position;
	public Vector2 Coin002Position;
	public Vector2 Coin003Position;
	public Vector2 BazookaPosition;
	public Vector2 ClearAdPosition;
	
	/// <summary>
	/// Style and screen rectangle per product, built once in Awake and reused on every GUI pass.
	/// </summary>
	private GUIStyle mCoin000Style;
	private Rect mCoin000Rect;
	
	private GUIStyle mCoin001Style;
	private Rect mCoin001Rect;
	
	private GUIStyle mCoin002Style;
	private Rect mCoin002Rect;

	private GUIStyle mCoin003Style;
	private Rect mCoin003Rect;
	
	private GUIStyle mBazookaStyle;
	private Rect mBazookaRect;
	
	private GUIStyle mClearAdStyle;
	private Rect mClearAdRect;
	
	/// <summary>
	/// Found by name in Awake and looked up again in OnRenderGUI while still null.
	/// </summary>
	private ShopReceiver mShopReceiver;
	
	//=========================================================================
	// Methods for/from SuperClass/Interfaces
	//=========================================================================
	
	//=========================================================================
	// Internal Methods
	//=========================================================================
	
	//-------------------------------------------------------------------------
	// Private Methods
	//-------------------------------------------------------------------------

	//-------------------------------------------------------------------------
	// Protected Methods
	//-------------------------------------------------------------------------

	//-------------------------------------------------------------------------
	// Public Methods
	//-------------------------------------------------------------------------
	
	public void addItem(string iLabel){
		// ShopReceiver parses the label and credits coins or a bazooka shot.
		mShopReceiver.addItem(iLabel);
		// Leaves the shop right after the label is handled.
		OnBackButton();
	}

	//=========================================================================
	// MonoBehaviour Methods
	//=========================================================================

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
	  base.Awake();
		// Every product rectangle is placed relative to this title rectangle.
		Rect tTitleRect = GetTitleRect();
		
		// Normal, hover and active share one texture, so a button looks the same when pressed.
		mCoin000Style	= new GUIStyle();
		mCoin000Style.normal.background = Textures.Coin000;
		mCoin000Style.hover.background = Textures.Coin000;
		mCoin000Style.active.background = Textures.Coin000;
		mCoin000Rect.x = Coin000Position.x;
		// Example: a title at y 20 with height 60 and an offset of 30 puts the button at y 110,
		// sized to its texture.
		mCoin000Rect.y = tTitleRect.y + tTitleRect.height + Coin000Position.y;
		mCoin000Rect.width = Textures.Coin000.width;
		mCoin000Rect.height = Textures.Coin000.height;
		
		mCoin001Style	= new GUIStyle();
		mCoin001Style.normal.background = Textures.Coin001;
		mCoin001Style.hover.background = Textures.Coin001;
		mCoin001Style.active.background = Textures.Coin001;
		mCoin001Rect.x = Coin001Position.x;
		mCoin001Rect.y = tTitleRect.y + tTitleRect.height + Coin001Position.y;
		mCoin001Rect.width = Textures.Coin001.width;
		mCoin001Rect.height = Textures.Coin001.height;
		
		mCoin002Style	= new GUIStyle();
		mCoin002Style.normal.background = Textures.Coin002;
		mCoin002Style.hover.background = Textures.Coin002;
		mCoin002Style.active.background = Textures.Coin002;
		mCoin002Rect.x = Coin002Position.x;
		mCoin002Rect.y = tTitleRect.y + tTitleRect.height + Coin002Position.y;
		mCoin002Rect.width = Textures.Coin002.width;
		mCoin002Rect.height = Textures.Coin002.height;

		mCoin003Style	= new GUIStyle();
		mCoin003Style.normal.background = Textures.Coin003;
		mCoin003Style.hover.background = Textures.Coin003;
		mCoin003Style.active.background = Textures.Coin003;
		mCoin003Rect.x = Coin003Position.x;
		mCoin003Rect.y = tTitleRect.y + tTitleRect.height + Coin003Position.y;
		mCoin003Rect.width = Textures.Coin003.width;
		mCoin003Rect.height = Textures.Coin003.height;
		
		mBazookaStyle = new GUIStyle();
		mBazookaStyle.normal.background = Textures.Bazooka;
		mBazookaStyle.hover.background = Textures.Bazooka;
		mBazookaStyle.active.background = Textures.Bazooka;
		mBazookaRect.x = BazookaPosition.x;
		mBazookaRect.y = tTitleRect.y + tTitleRect.height + BazookaPosition.y;
		mBazookaRect.width = Textures.Bazooka.width;
		mBazookaRect.height = Textures.Bazooka.height;
		
		mClearAdStyle = new GUIStyle();
		mClearAdStyle.normal.background = Textures.ClearAd;
		mClearAdStyle.hover.background = Textures.ClearAd;
		mClearAdStyle.active.background = Textures.ClearAd;
		mClearAdRect.x = ClearAdPosition.x;
		mClearAdRect.y = tTitleRect.y + tTitleRect.height + ClearAdPosition.y;
		mClearAdRect.width = Textures.ClearAd.width;
		mClearAdRect.height = Textures.ClearAd.height;

		// The back button's right edge sits at x 468 and its top at y 12.
		mBackButtonRect.x = 468-BackButton.button.normal.background.width;
		mBackButtonRect.y = 12;
		mBackButtonRect.width = BackButton.button.normal.background.width;
		mBackButtonRect.height = BackButton.button.normal.background.height;
		
		// Needs an active object named ShopReceiver. If that object lacks the component, the field
		// stays null and OnRenderGUI looks again.
		mShopReceiver = GameObject.Find("ShopReceiver").GetComponent<ShopReceiver>();
	}
	
	void OnDisappear()
	{
		// Re-enables ads whenever the shop closes.
		Native.enableAds(true);
	}
	
	/// <summary>
	/// Raises the render GUI event.
	/// </summary>
	private void OnRenderGUI()
	{
		// Retries the lookup on each GUI pass until the receiver is found.
		if(mShopReceiver == null){
			mShopReceiver = GameObject.Find("ShopReceiver").GetComponent<ShopReceiver>();
		}
		
		// Indices 0 to 3 are the coin packs in button order.
		if(CustomGUI.Button(mCoin000Rect,mCoin000Style))
		{
		Native.RequestPurchase(0);
	    }
		if(CustomGUI.Button(mCoin001Rect,mCoin001Style))
		{
		Native.RequestPurchase(1);
	    }
		if(CustomGUI.Button(mCoin002Rect,mCoin002Style))
		{
		Native.RequestPurchase(2);
	    }
		if(CustomGUI.Button(mCoin003Rect,mCoin003Style))
		{
		Native.RequestPurchase(3);
	    }
		
		// Index 4 requests the bazooka.
		if(CustomGUI.Button(mBazookaRect,mBazookaStyle))
		{
		Native.RequestPurchase(4);
	    }
		
		// Index 5 requests the ad removal.
		if(CustomGUI.Button(mClearAdRect,mClearAdStyle))
		{
		Native.RequestPurchase(5);
	    }
	}
	
	//=========================================================================
	// Internal Class
	//=========================================================================
	[Serializable]
	public class TextureParameters
	{
		/// <summary>
		/// Serializable so the six textures are set as one group in the inspector; each texture
		/// also sets its button's size.
		/// </summary>
		public Texture2D Coin000;
		public Texture2D Coin001;
		public Texture2D Coin002;
		public Texture2D Coin003;
		public Texture2D Bazooka;
		public Texture2D ClearAd;
	}
}
