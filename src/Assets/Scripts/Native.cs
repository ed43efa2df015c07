/*
 * Static bridge to Android Java helper classes named under Property.BundleIdentifier, used for
 * purchases, ads and analytics. Most calls return early unless Property.release is set.
 */
using UnityEngine;

public static class Native 
{
	/* Variables */

	// for Analytics
	public static int ShootCount;

	/* Methods */
	public static void ShowIndicator() {
		if ( !Property.release ) {
			return;
		}
	}
	
	public static void HideIndicator() {
		if ( !Property.release ) {
			return;
		}
	}

	public static void CallItemList() {
		if ( !Property.release ) {
			return;
		}
	}

	public static void RequestPurchase(int itemId) {
		// Creates a fresh AndroidJavaClass on each call and passes the item ID to the Java side.
		var helper = new AndroidJavaClass(Property.BundleIdentifier + ".InAppBillingHelper");
		helper.CallStatic("requestMarket", new object[] {itemId});
	}
	
	public static void enableAds(bool enable) {
		var helper = new AndroidJavaClass(Property.BundleIdentifier + ".SyatekiHelper");
		helper.CallStatic("enableDisableAdsTemporary", new object[] {enable});
	}

	public static void TrackPageView( string page ) {
		if ( !Property.release ) {
			return;
		}
		
		var helper = new AndroidJavaClass(Property.BundleIdentifier + ".AnalyticsHelper");
		helper.CallStatic( "trackPageView", new object[] { page }); 	
	}
	
	public static void TrackShootCount()
	{
		if ( ShootCount == 0 ) {
			return;
		}
		// The count is reported as a page-view path such as /SC/12. The counter resets even when
		// TrackPageView skips sending in non-release builds.
		TrackPageView( "/SC/" + ShootCount );
	    ShootCount = 0;
	}
	
	public static void goReview () {
		if ( !Property.release ) {
			return;
		}
		
		var helper = new AndroidJavaClass(Property.BundleIdentifier + ".SyatekiHelper");
		if( helper != null )
		{
			helper.CallStatic( "goReview", new object[]{});
		}
	}
} // End of Native Class
