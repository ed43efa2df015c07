/*
 * Halves the splash image's inset on 320-pixel-wide screens, shows the native indicator, waits one
 * frame and then loads the GameMain scene.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour
{
	// Use this for initialization
	IEnumerator Start ()
	{
		if(Screen.width == 320)
		{
			Rect pixelInset = guiTexture.pixelInset;
			pixelInset.x = pixelInset.x / 2;
			pixelInset.y = pixelInset.y / 2;
			pixelInset.width = pixelInset.width / 2;
			pixelInset.height = pixelInset.height / 2;
			guiTexture.pixelInset = pixelInset;
		}
		
		Native.ShowIndicator();
		
		// Yielding once lets a frame render before the scene load starts.
		yield return null;

		Application.LoadLevel("GameMain");
	}
}
