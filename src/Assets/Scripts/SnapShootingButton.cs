/*
 * On-screen icon that shows one of two textures and drives the label found under the name
 * SnapShootingLabel. SetTexture(true) shows the first icon, refreshes the label's levels and shows
 * the label. SetTexture(false) shows the second icon and hides the label. SetEnable and SetDisable
 * move the icon back to or away from its starting position.
 */
using System;
using UnityEngine;

public class SnapShootingButton : MonoBehaviour
{
	//=========================================================================
	// Constant Members
	//=========================================================================
	//=========================================================================
	// Flags and Enums
	//=========================================================================
	//=========================================================================
	// Variables
	//=========================================================================
	
    public Texture2D[] IconTexture = new Texture2D[2];
	/// <summary>
	/// Captured in Start; SetEnable returns the icon here.
	/// </summary>
	private Vector3 StartPosition;
	public bool Enabled;
	
	private GUITexture mTexture;
	private SnapShootingLabel mLabelObject;
	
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

	
	//=========================================================================
	// MonoBehaviour Methods
	//=========================================================================
		
	void Start() {
		
		// Start caches these references, so SetTexture needs Start to have run first.
		mTexture = gameObject.GetComponent<GUITexture>();
		
		StartPosition = gameObject.transform.position;
		
		// Needs an active object named SnapShootingLabel at Start.
		mLabelObject = GameObject.Find("SnapShootingLabel").GetComponent<SnapShootingLabel>();
	}
	
	public void SetTexture(bool sw)
	{
		if(sw)
		{
			mTexture.texture = IconTexture[0];
			mLabelObject.SetSSLevels();
			mLabelObject.SetEnable(true);
		}else{
			mTexture.texture = IconTexture[1];
			mLabelObject.SetEnable(false);
		}
	}
	
	public void SetEnable()
	{
		Enabled = true;
		gameObject.transform.position = StartPosition;
	}

	public void SetDisable()
	{
		Enabled = false;
		// A GUITexture position is in viewport units from 0 to 1, so adding 1 to x moves the icon
		// a whole screen width to the right, off screen. Repeated calls move it further, and
		// SetEnable undoes them all.
		Vector3 position = gameObject.transform.position;
		position.x+=1;
		gameObject.transform.position = position;
	}
}
