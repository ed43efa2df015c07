/*
 * Serializable data for one prize, set in the inspector and indexed by ID in Prizes.
 * AppearanceZone, AppearanceLevel and AppearanceRate drive the weighted draw, and the two flags
 * record which textures Prizes has already loaded from Resources.
 */
using UnityEngine;

[System.Serializable]
// 景品パラメータ
public class PrizeParameters
{
	// 配置ゾーン
	public enum EAppearanceZone
	{
		NORMAL,   // 通常チャレンジ
		SPECIAL,  // 確定チャレンジ
	};

	public int ID;
	public string Name;
	public Texture2D NameTexture;
	public Texture2D ExplanationTexture;
	public Transform Prize;
	public Texture2D Texture;
	public int Rank;
	public EAppearanceZone AppearanceZone;
	public int AppearanceLevel;
	public int AppearanceRate  = 0;
	public int Point;
	public int Exp;
	public int BulletMin;
	public int BulletMax;
	public int SpecialRate;
	public Vector3 CameraPosition;
	public Vector3 CameraRotation;
    public bool LoadTextureFlg = false;
    public bool PrizeLoadTextureFlg = false;
}
