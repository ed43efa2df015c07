/*
 * Fills in a result panel with a time string and one of two banners, taken from the children
 * success0 and success1. SetClear shows the clear banner by enabling and disabling the images.
 * SetNewRecord shows the record banner through alpha alone.
 */
using System;
using UnityEngine;

public class SnapShootingClear : MonoBehaviour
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
	
	public GameObject SuccessClear;
	public GameObject SuccessNewRecord;
	
	/// <summary>
	/// Set by each call to the first GUIText found at or under this object.
	/// </summary>
	private GUIText TimeText;
	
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
	
    public void Start() {
		
	}
	
	public void SetClear(string time)
	{
		// References are fetched on every call rather than in Start, so the inspector values of
		// these fields are replaced each time.
		SuccessClear = transform.FindChild("success0").gameObject;
		SuccessNewRecord = transform.FindChild("success1").gameObject;
		// GetComponentInChildren also checks this object itself and returns the first GUIText it
		// finds.
		TimeText = this.gameObject.GetComponentInChildren<GUIText>();
		
		TimeText.text = time;
		SuccessClear.guiTexture.enabled = true;
		SuccessNewRecord.guiTexture.enabled = false;
	}
	
	
	
	public void SetNewRecord(string time)
	{
		// Same lookups as SetClear, repeated so either method works on its own.
		SuccessClear = transform.FindChild("success0").gameObject;
		SuccessNewRecord = transform.FindChild("success1").gameObject;
		
		TimeText = this.gameObject.GetComponentInChildren<GUIText>();
		TimeText.text = time;
		
		// Unlike SetClear, this leaves each image's enabled flag untouched: the clear banner gets
		// alpha 0 and the record banner alpha 1.
		Color tColor = SuccessClear.guiTexture.color;
		tColor.a = 0;
		SuccessClear.guiTexture.color = tColor;
		tColor = SuccessNewRecord.guiTexture.color;
		tColor.a = 1;
		SuccessNewRecord.guiTexture.color = tColor;
	}
}
