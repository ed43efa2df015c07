/*
 * Lays out one CollectionPrizeUI per prize ID in a centred grid when the menu appears, then draws
 * them inside a GUI group that scrolls vertically under the title. Pressing a prize opens the
 * detail child menu, and once every prize is collected a button sends BootPrizeRoom to the
 * GameMain object. Until OnAppear runs, the prize list is empty and nothing is drawn.
 */
using UnityEngine;

public class CollectionMenu : Menu
{
    public CollectionPrizeUI.Parameters PrizeUI;
    // レアリティごとの背景（[0] は null）
    public Texture2D[] CollectionBackgrounds;
    public Vector2 PrizeSpan;
    public GUISkin PrizeRoomButton;
    public Rect PrizeRoomRect;

    private Prizes mPrizes;
    private CollectionPrizeDetail mDetail;
    private CollectionPrizeUI[] mPrizeUIs;
    private Rect mGroupRect;
    private float mScrollMax;

    //-----------------------------------
    // public
    //-----------------------------------
    public void BootFromPrizeRoom(GameObject iGameObject)
    {
        Boot(iGameObject);
    }

    //-----------------------------------
    // private
    //-----------------------------------
    private void Awake()
    {
        base.Awake();
        mPrizes = GameObject.Find("Prizes").GetComponent<Prizes>();
        mDetail = GetComponentInChildren<CollectionPrizeDetail>();
        mPrizeUIs = new CollectionPrizeUI[0];
    }

    private void OnAppear()
    {
        mPrizes.LoadTexture();

        Rect titleRect = GetTitleRect();
        mGroupRect.x = 0.0f;
        mGroupRect.y = titleRect.y + titleRect.height;
        mGroupRect.width = 480.0f;
        // mScrollMax holds the grid's top just below the title; OnRenderGUI adds the scroll offset
        // to it each frame.
        mScrollMax = mGroupRect.y;

        int[] ids = Prizes.GetPrizeIDs();
        mPrizeUIs = new CollectionPrizeUI[ids.Length];
        float width = PrizeUI.Textures.Background.width + PrizeSpan.x;
        float height = PrizeUI.Textures.Background.height + PrizeSpan.y;
        // Example: a 100-pixel background with PrizeSpan.x 20 gives width 120, so 480 / 120 makes
        // 4 columns with no side margin; one column is kept when a cell is wider than 480.
        int columns = Mathf.Max((int)(480.0f / width), 1);
        for (int i = 0; i < ids.Length; ++i)
        {
            CollectionPrizeUI ui = new CollectionPrizeUI();
            ui.Initialize(PrizeUI);
            ui.SetCollectionBG(CollectionBackgrounds);
            ui.SetCallbackObject(gameObject);
            // The first argument is the 1-based position in the list, separate from the prize ID
            // itself.
            ui.SetPrizeID(i + 1, ids[i]);
            ui.SetX((480.0f - width * columns) * 0.5f + width * (i % columns));
            ui.SetY(height * (i / columns));
            mPrizeUIs[i] = ui;
        }
        // Rows are rounded up: 10 prizes in 4 columns make 3 rows.
        mGroupRect.height = height * ((ids.Length + columns - 1) / columns);
        // The scroll range is how far title and grid extend past 800 pixels, or zero when they
        // fit.
        Scroll.reset(Mathf.Max(mGroupRect.height + mScrollMax - 800, 0));
    }

    private void OnRenderGUI()
    {
        mGroupRect.y = Scroll.detect() + mScrollMax;

        CustomGUI.BeginGroup(mGroupRect);
        for (int i = 0; i < mPrizeUIs.Length; ++i)
        {
            mPrizeUIs[i].Render();
        }
        CustomGUI.EndGroup();

        // 全部集めたら景品ルームへ
        if (GameState.Get(GameState.ALL_COLLECTED) && IsControl() && CustomGUI.Button(PrizeRoomRect, PrizeRoomButton.button))
        {
            GameObject.FindWithTag("GameMain").SendMessage("BootPrizeRoom", name);
        }
    }

    private void OnDetailPress(int iPrizeID)
    {
        if (!IsControl())
        {
            return;
        }
        // 詳細を開いている間は Escape で閉じない（詳細が戻す）
        EscapeBack = false;
        mDetail.BootDetail(gameObject, iPrizeID);
    }

    // 詳細メニューが閉じて戻ってきた
    private void Resume(string iName)
    {
    }
}
