/*
 * Draws a scrollable grid of ranks, one cell per SnapShootingParam rank and three per row. It also
 * runs a small state machine: the player picks a rank, sees a yes/no confirmation or a no-coin
 * notice, and the chosen rank goes to the SnapShootingManager. OnAppear loads and caches the
 * textures, paints each rank's button skin by its unlock state and sizes the scroll area.
 * OnRenderGUI then calls one Exec method per state, and every one of them redraws the grid through
 * DrawSelect and DrawClass. Update and DrawSelect share the scroll offsets and a press flag, so a
 * touch that scrolls the list doesn't count as a selection.
 */
using UnityEngine;

public class SnapShootingMenu : Menu
{
	public enum TEXTURE {
		DIALOG_0,
		DIALOG_1,
		DIALOG_2,
		DIALOG_Y,
		DIALOG_N,
		HAYAUCHI_BG_ON,
		HAYAUCHI_BG_OFF,
		HAYAUCHI_EX,
		HAYAUCHI_STAR,
		NEW,
		NUM
	}
	public enum STATE {
		STATE_SELECT,
		STATE_DIALOG,
		STATE_NO_COIN,
		STATE_WAIT,
		STATE_NUM
	}
	/// <summary>
	/// One entry per rank, indexed by the rank number passed to DrawClass. OnAppear overwrites the
	/// button backgrounds in RankSkin.
	/// </summary>
	public Texture2D[] RankTexture = new Texture2D[(int)SnapShootingParam.RANK.NUM];
	public GUISkin[] RankSkin = new GUISkin[(int)SnapShootingParam.RANK.NUM];
	/// <summary>
	/// Index 0 is the yes button skin and index 1 the no button skin. OnAppear gives both their
	/// backgrounds.
	/// </summary>
	public GUISkin[] DialogSkin = new GUISkin[2];
	public Rect DialogPosition = new Rect(0,0,0,0);
	public Rect DialogYes = new Rect(0,0,0,0);
	public Rect DialogNo = new Rect(0,0,0,0);
	public int ArticlePosX;
	public int ArticlePosY;
	public int ArticleWidth;
	public int ArticleHeight;
	public int ArticleNum;

	/// <summary>
	/// Indexed by TEXTURE. OnAppear fills it lazily, and the loaded textures stay cached across
	/// later appearances.
	/// </summary>
	Texture2D[] SetTexture = new Texture2D[(int)TEXTURE.NUM];
	const int XPoint = 10;
	const int YPoint = 140;
	const int Height = 32;
	public Rect ClearTimeRect;
	
	public StageFont PointFont;
	public Color PointFontColor;
	
	SnapShootingManager mSnapShootingManager;
	
	GUIStyle mPointStyle;
	
	/// <summary>
	/// Total laid-out height of the header plus three rows. OnAppear sets it, and DrawSelect uses
	/// its negative as the lower clamp for mScrollY.
	/// </summary>
	float mScrollHeight = 0;
	float mScrollY = 0;
	/// <summary>
	/// Scroll offset from the previous DrawSelect call. Update compares it with mScrollY to tell
	/// whether the list moved.
	/// </summary>
	float mTempScrollY = 0;
	
	bool mPressTouchFlg = false;
	/// <summary>
	/// Set when a touch begins and cleared once the list scrolls. ExecSelect accepts a selection
	/// only while it is still set, so only a touch that didn't drag the list can select.
	/// </summary>
	bool mPressScrollFlg = false;
	
	float mScrollMin;
	float mScrollMax;
	
	STATE mState;
	int mSelectIndex;
	
	bool mTouchBegan = false;

	void UpdateStatus()
	{
	}
	
	//-----------------------------------------
	// 初期化
	//-----------------------------------------
	void Awake ()
	{
		mState = STATE.STATE_SELECT;
		mSelectIndex = -1;
		mTempScrollY = 0;
		mPressTouchFlg = false;
		mPressScrollFlg = false;
		
		// IsChanged caches whether the screen is at least 480 wide, and GetCurrent below reads
		// that cached value to pick the font.
		PointFont.IsChanged();
		
		mPointStyle = new GUIStyle();
		mPointStyle.font = PointFont.GetCurrent();
		mPointStyle.normal.textColor = PointFontColor;
		mPointStyle.alignment = TextAnchor.MiddleRight;
		mTouchBegan = false;
		base.Awake ();
		SetAppearDirection (-1.0f);
		mBackButtonRect.x = 12;
		mBackButtonRect.y = 12;
		// The back button rect takes the exact pixel size of the button's normal background, so
		// that texture must be assigned in the skin.
		mBackButtonRect.width = BackButton.button.normal.background.width;
		mBackButtonRect.height = BackButton.button.normal.background.height;
		// OnAppear and the time labels in DrawClass rely on this manager, so an object tagged
		// SnapShootingManager must exist when this menu wakes.
		mSnapShootingManager = GameObject.FindWithTag("SnapShootingManager").GetComponent<SnapShootingManager>();
	}

	void Start () {
		// Start runs after Awake, so the texture cache is emptied before the first OnAppear fills
		// it.
		for(int index = 0; index < SetTexture.Length; index++)
		{
			SetTexture[index] = null;
		}
		UpdateStatus();
	}

	void OnRenderGUI ()
	{
		// STATE_WAIT only draws. Within this class, only OnAppear returns the menu to STATE_SELECT
		// after a quest starts.
		switch(mState)
		{
		case STATE.STATE_SELECT:
			ExecSelect();
			break;
		case STATE.STATE_DIALOG:
			ExecDialog();
			break;
		case STATE.STATE_NO_COIN:
			ExecNoCoin();
			break;
		case STATE.STATE_WAIT:
			ExecWait();
			break;
		}
	}
	
	void OnAppear ()
	{
		mState = STATE.STATE_SELECT;
		mSelectIndex = -1;
		mTempScrollY = 0;
		mPressTouchFlg = false;
		mPressScrollFlg = false;
		
		// Each texture is loaded only while still null, so showing the menu again reuses the
		// textures already loaded.
		if(SetTexture[(int)TEXTURE.DIALOG_0] == null)
		{
			SetTexture[(int)TEXTURE.DIALOG_0] = Resources.Load("SnapShoot/dialog0") as Texture2D;
		}
		if(SetTexture[(int)TEXTURE.DIALOG_1] == null)
		{
			SetTexture[(int)TEXTURE.DIALOG_1] = Resources.Load("SnapShoot/dialog1") as Texture2D;
		}
		if(SetTexture[(int)TEXTURE.DIALOG_2] == null)
		{
			SetTexture[(int)TEXTURE.DIALOG_2] = Resources.Load("SnapShoot/dialog2") as Texture2D;
		}
		if(SetTexture[(int)TEXTURE.DIALOG_Y] == null)
		{
			SetTexture[(int)TEXTURE.DIALOG_Y] = Resources.Load("SnapShoot/dialog_y") as Texture2D;
		}
		if(SetTexture[(int)TEXTURE.DIALOG_N] == null)
		{
			SetTexture[(int)TEXTURE.DIALOG_N] = Resources.Load("SnapShoot/dialog_n") as Texture2D;
		}
		if(SetTexture[(int)TEXTURE.HAYAUCHI_BG_ON] == null)
		{
			SetTexture[(int)TEXTURE.HAYAUCHI_BG_ON] = Resources.Load("SnapShoot/hayauchi_bg_on") as Texture2D;
		}
		if(SetTexture[(int)TEXTURE.HAYAUCHI_BG_OFF] == null)
		{
			SetTexture[(int)TEXTURE.HAYAUCHI_BG_OFF] = Resources.Load("SnapShoot/hayauchi_bg_off") as Texture2D;
		}
		if(SetTexture[(int)TEXTURE.HAYAUCHI_EX] == null)
		{
			SetTexture[(int)TEXTURE.HAYAUCHI_EX] = Resources.Load("SnapShoot/hayauchi_ex") as Texture2D;
		}
		if(SetTexture[(int)TEXTURE.HAYAUCHI_STAR] == null)
		{
			SetTexture[(int)TEXTURE.HAYAUCHI_STAR] = Resources.Load("SnapShoot/hayauchi_star") as Texture2D;
		}
		if(SetTexture[(int)TEXTURE.NEW] == null)
		{
			SetTexture[(int)TEXTURE.NEW] = Resources.Load("SnapShoot/new") as Texture2D;
		}
		// Each button looks lit or dark according to GetUnlock at the moment the menu appears.
		// Progress made while the menu is shown appears only at the next OnAppear.
		for(int rank = 0; rank < (int)SnapShootingParam.RANK.NUM; rank++)
		{
			SnapShootingParam param = mSnapShootingManager.GetParam(rank);
			bool unlock = GetUnlock(param);
			if(unlock)
			{
				RankSkin[rank].button.normal.background = SetTexture[(int)TEXTURE.HAYAUCHI_BG_ON];
				RankSkin[rank].button.hover.background = SetTexture[(int)TEXTURE.HAYAUCHI_BG_ON];
			}
			else
			{
				RankSkin[rank].button.normal.background = SetTexture[(int)TEXTURE.HAYAUCHI_BG_OFF];
				RankSkin[rank].button.hover.background = SetTexture[(int)TEXTURE.HAYAUCHI_BG_OFF];
			}
		}
		DialogSkin[0].button.normal.background= SetTexture[(int)TEXTURE.DIALOG_Y];
		DialogSkin[0].button.hover.background= SetTexture[(int)TEXTURE.DIALOG_Y];
		DialogSkin[1].button.normal.background= SetTexture[(int)TEXTURE.DIALOG_N];
		DialogSkin[1].button.hover.background= SetTexture[(int)TEXTURE.DIALOG_N];
		UpdateStatus();
		// Header height, plus three rows of cell height and gap, plus 48 pixels of margin. For
		// example, with ArticlePosY 100, a header 150 high, cells 200 high and a gap of 10: 100 +
		// 150 + 210*3 + 48 = 928.
		mScrollHeight = ArticlePosY + SetTexture[(int)TEXTURE.HAYAUCHI_EX].height + (SetTexture[(int)TEXTURE.HAYAUCHI_BG_ON].height + ArticleHeight) * 3 + 48;
		mScrollY = 0;
		mTempScrollY = 0;
		Scroll.reset(mScrollHeight - 800.0f);
		// Against the 800-pixel view, a content height of 928 gives mScrollMin -128. Content
		// shorter than 800 would give a positive value, which is pulled down to 0.
		mScrollMin = 800 - mScrollHeight;
		mScrollMax = 0;
		if(mScrollMin > mScrollMax)
		{
			mScrollMin = mScrollMax;
		}
	}
	void OnDisappear()
	{
	}
	
	/// <summary>
	/// Draws one rank cell at (x, y). It returns true only when the rank is unlocked, buttonFlg is
	/// true and the cell's button was clicked in this GUI pass. With buttonFlg false the background
	/// is drawn as a plain texture, so the grid behind a dialog can't be clicked.
	/// </summary>
	bool DrawClass(int level, int x, int y, bool newFlg, bool buttonFlg = true)
	{
		SnapShootingManager manager = null;
		GameObject snapShootingManager = null;
		Rect position = new Rect(0,0,0,0);
		string pointText;
		GUIStyle style;
		bool result = false;
		
		snapShootingManager = GameObject.FindWithTag("SnapShootingManager");
		if(snapShootingManager){
			manager = snapShootingManager.GetComponent<SnapShootingManager>();
		}
		SnapShootingParam param = manager.GetParam(level);

		// A clear value of 0 means the rank was never cleared, which shows the NEW badge and "-"
		// for the time. A value of 1 shows the stored time.
		int ClearPoint = GameManager.GetSnapShootingClear(level);
		bool unlock = GetUnlock(param);
		
		int starCount = GameManager.GetSnapShootingStar(level);
		float time = GameManager.GetSnapShootingTime(level);
		float limitTime = param.TimeOut;

		position.x = x;
		position.y = y;
		position.width = SetTexture[(int)TEXTURE.HAYAUCHI_BG_ON].width;
		position.height = SetTexture[(int)TEXTURE.HAYAUCHI_BG_ON].height;
		style = RankSkin[level].button;
		if(unlock)
		{
			if(!buttonFlg)
			{
				CustomGUI.DrawTexture(position,RankSkin[level].button.normal.background);
			}
			else if(CustomGUI.Button(position,style))
			{
				result = true;
			}
			if(unlock && ClearPoint == 0)
			{
				position.x = x + 4;
				position.y = y + 4;
				position.width = SetTexture[(int)TEXTURE.NEW].width;
				position.height = SetTexture[(int)TEXTURE.NEW].height;
				CustomGUI.DrawTexture(position, SetTexture[(int)TEXTURE.NEW]);
			}
			position.x = x + (SetTexture[(int)TEXTURE.HAYAUCHI_BG_ON].width - RankTexture[level].width)/2;
			position.y = y + 0 + 18;
			position.width = RankTexture[level].width;
			position.height = RankTexture[level].height;
			CustomGUI.DrawTexture(position,RankTexture[level]);
			
			// The loop runs up to starCount inclusive, capped at three. A starCount of 0 draws one
			// star, and 2 or more draws three. Stars sit 32 pixels apart starting 32 pixels in, so
			// index 2 lands at x + 96.
			for(int index = 0; index < 3 && index <= starCount; index++){
				position.x = x + index * (Height) + (Height);
				position.y = y + 116;
				position.width = SetTexture[(int)TEXTURE.HAYAUCHI_STAR].width;
				position.height = SetTexture[(int)TEXTURE.HAYAUCHI_STAR].height;
				CustomGUI.DrawTexture(position, SetTexture[(int)TEXTURE.HAYAUCHI_STAR]);
			}
				
			// mPointStyle is right-aligned, so each label ends at the right edge of its 128-wide
			// rect.
			pointText = mSnapShootingManager.GetTimeString(limitTime);
			position.x = x;
			position.y = y + 64;
			position.width = 128;
			position.height = 64;
			CustomGUI.Label(position, pointText, mPointStyle);
			if(ClearPoint == 1)
			{
				pointText = mSnapShootingManager.GetTimeString(time);
				position.x = x;
				position.y = y + 158;
				position.width = 128;
				position.height = 64;
				CustomGUI.Label(position, pointText, mPointStyle);
			}
			else
			{
				position.x = x - 44;
				position.y = y + 158;
				position.width = 128;
				position.height = 64;
				CustomGUI.Label(position, "-", mPointStyle);
			}
		}
		else
		{
			CustomGUI.DrawTexture(position,SetTexture[(int)TEXTURE.HAYAUCHI_BG_OFF]);
			position.x = x + (SetTexture[(int)TEXTURE.HAYAUCHI_BG_ON].width - RankTexture[level].width)/2;
			position.y = y + 18;
			position.width = RankTexture[level].width;
			position.height = RankTexture[level].height;
			CustomGUI.DrawTexture(position,RankTexture[level]);
		}
		
		return result;
	}
	
	/// <summary>
	/// Returns true when the rank has no prerequisite (UnLockRank -1) or its prerequisite rank has
	/// a nonzero clear value. The KING rank also needs a star count of at least 2 on every rank
	/// numbered below it. Any one rank falling short keeps it locked.
	/// </summary>
	bool GetUnlock(SnapShootingParam param)
	{
		if(param.UnLockRank != -1)
		{
			if(GameManager.GetSnapShootingClear(param.UnLockRank) != 0)
			{
				if(param.Rank == (int)SnapShootingParam.RANK.KING) // 強強は三ツ星とったらアンロック
				{
					for(int k = 0; k < (int)SnapShootingParam.RANK.KING; k++)
					{
						if(GameManager.GetSnapShootingStar(k) < 2)
						{
							return false;
						}
					}
					return true;
				}
				else
				{
					return true;
				}
			}
		}
		else
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns -1 when neither button was pressed, 0 for yes and 1 for no. The cleared flag only
	/// changes the background texture.
	/// </summary>
	int DrawDialog(bool clearFlg)
	{
		GUIStyle style;
		int result = -1;
		
		if(clearFlg)
		{
			CustomGUI.DrawTexture(DialogPosition, SetTexture[(int)TEXTURE.DIALOG_1]);
			style = DialogSkin[0].button;
			if(CustomGUI.Button(DialogYes,style))
			{
				result = 0;
			}
			style = DialogSkin[1].button;
			if(CustomGUI.Button(DialogNo,style))
			{
				result = 1;
			}
		}
		else
		{
			CustomGUI.DrawTexture(DialogPosition, SetTexture[(int)TEXTURE.DIALOG_0]);
			style = DialogSkin[0].button;
			if(CustomGUI.Button(DialogYes,style))
			{
				result = 0;
			}
			style = DialogSkin[1].button;
			if(CustomGUI.Button(DialogNo,style))
			{
				result = 1;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Returns true once a touch both begins and ends while this notice is showing. The flag stops
	/// a touch that began before the notice appeared from closing it on release.
	/// </summary>
	bool DrawNoCoin()
	{
		CustomGUI.DrawTexture(DialogPosition, SetTexture[(int)TEXTURE.DIALOG_2]);
		Common.CustomTouch touch;
		if(Common.GetTouch(out touch))
		{
			if(touch.phase == TouchPhase.Began) mPressTouchFlg = true;
			if(touch.phase == TouchPhase.Ended && mPressTouchFlg)
			{
				mPressTouchFlg = false;
				return true;
			}
		}
		return false;
	}
	
	void ExecSelect()
	{
		int level = DrawSelect(true);
		
		// 難易度確定
		if(level != -1 && IsControl() && mPressScrollFlg)
		{
			// A clicked rank goes on only when IsControl returns true and the press flag survived
			// without scrolling. The confirmation needs at least one coin unless the rank was
			// already cleared; otherwise the no-coin notice is shown.
			if(PlayCoin.Get() > 0 || GameManager.GetSnapShootingClear(level) == 1)
			{
				mState = STATE.STATE_DIALOG;
				mSelectIndex = level;
			}
			else
			{
				mState = STATE.STATE_NO_COIN;
			}
		}
	}

	void ExecDialog()
	{
		int result;
		
		DrawSelect(false);
		
		bool clearFlg = false;
		if(GameManager.GetSnapShootingClear(mSelectIndex) == 1)
		{
			clearFlg = true;
		}
		result = DrawDialog(clearFlg);
		// On yes, the menu closes through OnBackButton before the quest starts for the stored
		// rank. STATE_WAIT then keeps the grid drawn but inert.
		if(result == 0)
		{
			OnBackButton();
			mSnapShootingManager.StartQuest(mSelectIndex);
			mState = STATE.STATE_WAIT;
		}
		if(result == 1)
		{
			mState = STATE.STATE_SELECT;
		}
	}
	
	void ExecNoCoin()
	{
		DrawSelect(false);
		if(DrawNoCoin())
		{
			mState = STATE.STATE_SELECT;
		}
	}
	
	void ExecWait()
	{
		DrawSelect(false);
	}

	/// <summary>
	/// Returns the index of the clicked rank, or -1 if none was clicked. If several cells report a
	/// click, the highest index wins. Passing false draws every cell without buttons.
	/// </summary>
	int DrawSelect(bool selFlg)
	{
		Rect position;
		
		int x = ArticlePosX;
		int y = ArticlePosY;
		int w = ArticleWidth;
		int h = ArticleHeight;
		int tmpx = 0;
		int tmpy = 0;
		int result = -1;
		
		mTempScrollY = mScrollY;
		// Scroll.detect is added to mScrollMax, which OnAppear sets to 0. The clamp then keeps the
		// offset between minus the content height and 800.
		mScrollY = Scroll.detect() + mScrollMax;
		mScrollY = Mathf.Clamp(mScrollY, - mScrollHeight, mScrollMax + (800.0f - mScrollMax));
		// The header is centered on a 480-wide layout, 112 pixels below the top, and moves with
		// the scroll offset.
		position = new Rect((480 - SetTexture[(int)TEXTURE.HAYAUCHI_EX].width)/2, 112+mScrollY, SetTexture[(int)TEXTURE.HAYAUCHI_EX].width * 1, SetTexture[(int)TEXTURE.HAYAUCHI_EX].height * 1);
		CustomGUI.DrawTexture(position, SetTexture[(int)TEXTURE.HAYAUCHI_EX]);
		
		for(int index = 0; index < (int)SnapShootingParam.RANK.NUM; index++)
		{
			// Three cells per row. Index 4, for example, gives column 1 and row 1, so that cell
			// sits one cell width plus ArticleWidth to the right and one cell height plus
			// ArticleHeight down.
			tmpx = index % 3;
			tmpy = index / 3;
			x = ArticlePosX + (SetTexture[(int)TEXTURE.HAYAUCHI_BG_ON].width + w) * tmpx;
			y = ArticlePosY + (SetTexture[(int)TEXTURE.HAYAUCHI_BG_ON].height + h) * tmpy;
			y += (int)mScrollY;
			if(DrawClass(index, x, y, true, selFlg))
			{
				result = index;
			}
		}
		return result;
	}

	void Update()
	{
		base.Update();
		Common.CustomTouch touch;
		if(Common.GetTouch (out touch))
		{
			if(touch.phase == TouchPhase.Began) mPressScrollFlg = true;
		}
		// DrawSelect updates mScrollY and mTempScrollY during the GUI pass. A difference means the
		// list moved since the previous draw, so the touch is treated as a drag.
		if(mPressScrollFlg && (mScrollY != mTempScrollY)){
			mPressScrollFlg = false;
		}
	}
}
