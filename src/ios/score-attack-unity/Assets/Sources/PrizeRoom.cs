/*
 * Controls the prize room scene. On entry it resets the time scale, destroys the "Complete" effect
 * object if the completion flag is already set, and then sets that flag. The back button to
 * GameMain appears only after that object is gone.
 */
using UnityEngine;

public class PrizeRoom : MonoBehaviour
{
	public GUISkin BackButton;

	// 演出が終わっているか
	private GameObject mComplete = null;
	// GUIで使うRect
	private Rect mRect;

	void Start()
	{
		mComplete = GameObject.Find("Complete");

		mRect.x = 8;
		mRect.y = 8;
		mRect.width  = 64;
		mRect.height = 64;

        // 一旦景品ルームへ戻ってくると次への移動となる。
        Time.timeScale = 1;

		// GlobalStateの変更
		if (GameState.Get(GameState.IS_COMPLETE))
		{
			Destroy(mComplete);
		}
		// The flag is set after the check, so the effect plays only on the first visit.
		GameState.Set(GameState.IS_COMPLETE, true);
	}
	
	void Update()
	{
	}

	void OnGUI()
	{
		// 演出が終わっていなければ表示しない
        if (mComplete != null)
        {
			return;
		}
		if (CustomGUI.Button(mRect, BackButton.button))
		{
			Application.LoadLevel("GameMain");
		}
	}
}
