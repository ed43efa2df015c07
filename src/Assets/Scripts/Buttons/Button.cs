/*
 * Sends OnButtonPress with this object's name up the hierarchy when the first touch begins on its
 * GUITexture while enabled; OnEnable and OnDisable toggle that and dim the saved colour to 40%
 * alpha.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
	private bool mIsEnable;
	private Color mColor;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (guiTexture.HitTest(touch.position))
			{
				if (mIsEnable && touch.phase == TouchPhase.Began)
				{
					SendMessageUpwards("OnButtonPress", name, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	void Awake ()
	{
		mIsEnable = false;
		mColor = guiTexture.color;
	}

	// 押せる状態にする（enabled の変更でも呼ばれる）
	public void OnEnable ()
	{
		mIsEnable = true;
		guiTexture.color = mColor;
	}

	// 押せない状態にする（暗く表示）
	public void OnDisable ()
	{
		mIsEnable = false;
		Color color = mColor;
		color.a = mColor.a * 0.4f;
		guiTexture.color = color;
	}
}
