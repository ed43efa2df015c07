/*
 * Thin static wrappers over Unity's immediate-mode GUI. Each call first passes its rectangle
 * through ResolutionAdjustment.Convert and then forwards every other argument unchanged, so
 * callers lay out widgets in one fixed coordinate space. BeginGroup and EndGroup must be called in
 * pairs, as with GUI.BeginGroup.
 */
using UnityEngine;

public class CustomGUI
{
	public static void BeginGroup(Rect iRect)
	{
		GUI.BeginGroup(ResolutionAdjustment.Convert(iRect));
	}
	
	public static void EndGroup()
	{
		GUI.EndGroup();
	}
	
	public static void DrawTexture(Rect iRect, Texture iTexture)
	{
		GUI.DrawTexture(ResolutionAdjustment.Convert(iRect), iTexture);
	}
	
	/// <summary>
	/// Draws a button with no text, so its look comes only from iStyle.
	/// </summary>
	public static bool Button(Rect iRect, GUIStyle iStyle)
	{
		return GUI.Button(ResolutionAdjustment.Convert(iRect), string.Empty, iStyle);
	}
	
	public static bool Button(Rect iRect, string iLabel)
	{
		return GUI.Button(ResolutionAdjustment.Convert(iRect), iLabel);
	}

	public static bool Button(Rect iRect, string iLabel, GUIStyle iStyle)
	{
		return GUI.Button(ResolutionAdjustment.Convert(iRect), iLabel, iStyle);
	}
	
	public static void Label(Rect iRect, string iLabel, GUIStyle iStyle)
	{
		GUI.Label(ResolutionAdjustment.Convert(iRect), iLabel, iStyle);
	}
	
	public static string TextField(Rect iRect, string iText, GUIStyle iStyle)
	{
		return GUI.TextField(ResolutionAdjustment.Convert(iRect), iText, iStyle);
	}
	
	public static int SelectionGrid(Rect iRect, int iIndex, string[] iList, int iSize)
	{
		return GUI.SelectionGrid(ResolutionAdjustment.Convert(iRect), iIndex, iList, iSize);
	}
}
