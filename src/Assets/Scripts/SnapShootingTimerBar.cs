/*
 * Shrinks a GUI texture bar horizontally by a rate from 0 to 1 while keeping its right edge in
 * place, and lowers its green channel with the rate. Start records the original position and
 * scale, and SetRate computes every change from those.
 */
using UnityEngine;

/// <summary>
/// タイマーバーの制御.
/// </summary>
/// <remarks>
/// 元が右寄せになるように、座標をいじってやる。
/// ついでに色もいじってやる。
/// 0だったら完全にオサラバ。
/// </remarks>
public class SnapShootingTimerBar : MonoBehaviour
{
	// 大きさと位置情報の記録用。
	private Vector3 startPosition;
	private Vector3 startScale;
	
	void Start()
	{
		startPosition = transform.localPosition;
		startScale = transform.localScale;
		Color newRed = gameObject.guiTexture.color;
		newRed.g = 0.5f;
		newRed.r = 0.5f;
		gameObject.guiTexture.color = newRed;
	}
	
	/// <summary>
	/// 0.0 ～ 1.0
	/// </summary>
	/// <param name="rate">Rate.</param>
	public void SetRate(float rate)
	{
		//座標調整してやる(右寄せ)
		Vector3 newPosition = startPosition;
		// Half of the lost width comes off the x position. With a start scale of 200 and rate 0.5,
		// the bar becomes 100 wide and moves 50 to the left.
		newPosition.x -= startScale.x * (1.0f - rate) * 0.5f;
		transform.localPosition = newPosition;

		//大きさ調整
		Vector3 newScale = startScale;
		newScale.x *= rate;	
		transform.localScale = newScale;
		
		//色を合わせてやる
		Color newColor = gameObject.guiTexture.color;
		// Green falls from 0.5 at rate 1 to 0 at rate 0, while red stays at the 0.5 set in Start.
		newColor.g = rate*0.5f;
		gameObject.guiTexture.color = newColor;
	}
}
