/*
 * Applies the StageFont's current font, and optionally a fixed colour, to this object's GUIText
 * once in Awake. It then disables itself, so Update's change polling runs only if something
 * re-enables it.
 */
using UnityEngine;

public class FontSwitchStage : MonoBehaviour
{
	public StageFont Font;
	public bool SetColorFlg;
	public Color FontColor;
	
	private void Awake()
	{
		Font.IsChanged();
		
		Change();
		enabled = false;
	}
	
	// Update is called once per frame
	private void Update()
	{
		if(Font.IsChanged())
		{
			Change();
		}
	}
	
	private bool CheckOver()
	{
		// 横幅が480ドットを超えた場合
		return (Screen.width >= 480);
	}
	
	private void Change()
	{
		GUIText aGUIText = guiText;
		
		aGUIText.font = Font.GetCurrent();
		Color aColor = aGUIText.material.color;
		
		if(SetColorFlg)
		{
			// カラー情報をセットする
			aColor = FontColor;
		}

		// Copying the font's material overwrites its colour, so the colour kept above is written
		// back afterwards.
		aGUIText.material.CopyPropertiesFromMaterial(aGUIText.font.material);
		aGUIText.material.color = aColor;
	}
}
