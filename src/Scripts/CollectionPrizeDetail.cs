/*
 * Menu panel showing one prize: its name and explanation images, up to five rank stars, its point
 * value, and a render texture of the 3D model that the user can rotate and zoom. Awake stacks
 * fixed rectangles below the title: the parameters background, then the explanation background,
 * then a rendering area reaching down to y 800. BootDetail fills in the per-prize data, passes the
 * ID to the child CollectionPrize and boots the menu. Flick rotation and pinch zoom are on only
 * while the panel is fully shown, and the parent CollectionMenu is disabled meanwhile.
 */
using UnityEngine;

public class CollectionPrizeDetail : Menu
{
    [System.Serializable]
    public class TextureParameters
    {
        public Texture2D ParametersBackground;
        public Texture2D StarEnable;
        public Texture2D ExplanationBackground;
        public Texture2D RenderingBackground;
        public Texture2D Help;
        public RenderTexture Rendering;
    }

    public TextureParameters Textures;

    public Vector2 NamePosition;

    public Vector2 StarPosition;
    public float StarSpan;

    public Vector2 ExplanationPosition;
    public Vector2 PointBackgroundPosition;
    public Rect PointRect;
    public StageFont PointFont;
    public Color PointFontColor;

    private CollectionMenu mParentMenu;
    private CollectionPrize mPrize;
    private Transform mLocator;
    private FlickRotation mFlickRotation;
    private PinchZoom mPinchZoom;
    private Texture2D mPrizeName;
    private Texture2D mPrizeExplanation;
    private int mPrizeRank;
    private string mPoint;
    private Rect mParametersBackgroundRect;
    private Rect mNameRect;
    private Rect mStarRect;
    private Rect mExplanationBackgroundRect;
    private Rect mExplanationRect;
    private GUIStyle mPointStyle;
    private Rect mRenderingGroupRect;
    private Rect mRenderingBackgroundRect;
    private Rect mHelpRect;
    private Rect mRenderingRect;

    //-----------------------------------
    // public
    //-----------------------------------
    public void BootDetail(GameObject iGameObject, int iPrizeID)
    {
        PrizeParameters prize = Prizes.GetParameters(iPrizeID);

        mPrizeName = prize.NameTexture;
        mPrizeExplanation = prize.ExplanationTexture;
        mPrizeRank = prize.Rank;
        mPoint = prize.Point.ToString();

        mPrize.SetPrize(iPrizeID);

        mNameRect.x = mParametersBackgroundRect.x + NamePosition.x;
        mNameRect.y = mParametersBackgroundRect.y + NamePosition.y;
        mNameRect.width = mPrizeName.width;
        mNameRect.height = mPrizeName.height;

        mExplanationRect.x = mExplanationBackgroundRect.x + ExplanationPosition.x;
        mExplanationRect.y = mExplanationBackgroundRect.y + ExplanationPosition.y;
        mExplanationRect.width = mPrizeExplanation.width;
        mExplanationRect.height = mPrizeExplanation.height;

        // Boot runs last, after every rectangle the GUI will draw is ready.
        Boot(iGameObject);
    }

    //-----------------------------------
    // private
    //-----------------------------------
    private void Awake()
    {
        // Menu's setup runs first, before its background and title rectangles are read below.
        base.Awake();
        base.SetAppearDirection(-1f);

        mPrize = null;
        mLocator = null;
        mFlickRotation = null;
        mPinchZoom = null;
        mPrizeName = null;
        mPrizeExplanation = null;
        mPrizeRank = 0;
        mPoint = null;

        Rect backgroundRect = base.GetBackgroundRect();
        Rect titleRect = base.GetTitleRect();

        // Centred across the background width: a 480 wide background and a 440 wide texture give x
        // = 20.
        mParametersBackgroundRect.x = (backgroundRect.width - Textures.ParametersBackground.width) * 0.5f;
        mParametersBackgroundRect.y = titleRect.y + titleRect.height;
        mParametersBackgroundRect.width = Textures.ParametersBackground.width;
        mParametersBackgroundRect.height = Textures.ParametersBackground.height;

        // Only the star size is fixed here; OnRenderGUI sets its position each frame.
        mStarRect.x = 0.0f;
        mStarRect.y = 0.0f;
        mStarRect.width = Textures.StarEnable.width;
        mStarRect.height = Textures.StarEnable.height;

        mExplanationBackgroundRect.x = (backgroundRect.width - Textures.ExplanationBackground.width) * 0.5f;
        mExplanationBackgroundRect.y = mParametersBackgroundRect.y + mParametersBackgroundRect.height;
        mExplanationBackgroundRect.width = Textures.ExplanationBackground.width;
        mExplanationBackgroundRect.height = Textures.ExplanationBackground.height;

        PointFont.IsChanged();
        mPointStyle = new GUIStyle();
        mPointStyle.font = PointFont.GetCurrent();
        mPointStyle.normal.textColor = PointFontColor;
        mPointStyle.alignment = TextAnchor.MiddleRight;

        mRenderingGroupRect.x = backgroundRect.x;
        // The rendering area starts 8 below the explanation background and reaches y 800, so a
        // start of 560 gives height 240.
        mRenderingGroupRect.y = mExplanationBackgroundRect.y + mExplanationBackgroundRect.height + 8.0f;
        mRenderingGroupRect.width = backgroundRect.width;
        mRenderingGroupRect.height = 800.0f - mRenderingGroupRect.y;

        // Rectangles from here on are relative to the rendering group, because they are drawn
        // between BeginGroup and EndGroup.
        mRenderingBackgroundRect.x = 0.0f;
        mRenderingBackgroundRect.y = 0.0f;
        mRenderingBackgroundRect.width = mRenderingGroupRect.width;
        mRenderingBackgroundRect.height = mRenderingGroupRect.height;

        mHelpRect.width = Textures.Help.width;
        mHelpRect.height = Textures.Help.height;
        mHelpRect.x = mRenderingBackgroundRect.x + mRenderingBackgroundRect.width * 0.5f - mHelpRect.width * 0.5f;
        mHelpRect.y = mRenderingBackgroundRect.y;

        mRenderingRect.width = Textures.Rendering.width;
        mRenderingRect.height = Textures.Rendering.height;
        // The render texture is centred on both axes of the group, while the help image is centred
        // horizontally at its top.
        mRenderingRect.x = mRenderingBackgroundRect.x + mRenderingBackgroundRect.width * 0.5f - mRenderingRect.width * 0.5f;
        mRenderingRect.y = mRenderingBackgroundRect.y + mRenderingBackgroundRect.height * 0.5f - mRenderingRect.height * 0.5f;
    }

    private void Start()
    {
        mParentMenu = transform.root.GetComponent<CollectionMenu>();
        mPrize = GetComponentInChildren<CollectionPrize>();
        mFlickRotation = GetComponentInChildren<FlickRotation>();
        mPinchZoom = GetComponent<PinchZoom>();

        // Takes the first transform named Locator and stops.
        Transform[] childs = GetComponentsInChildren<Transform>();
        for (int i = 0; i < childs.Length; ++i)
        {
            if (childs[i].name == "Locator")
            {
                mLocator = childs[i];
                break;
            }
        }

        // Starts at the default zoom; OnDisappear restores the same value for the next opening.
        mPinchZoom.SetZoom(mPinchZoom.ZoomDefault);
    }

    private void OnRenderGUI()
    {
        CustomGUI.DrawTexture(mParametersBackgroundRect, Textures.ParametersBackground);
        CustomGUI.DrawTexture(mNameRect, mPrizeName);
        // The star position is reset each frame because the loop below advances it.
        mStarRect.x = StarPosition.x;
        mStarRect.y = StarPosition.y;
        // Draws min(rank, 5) stars StarSpan apart: rank 3 draws at StarPosition.x, +StarSpan and
        // +2 StarSpan, and rank 0 draws none.
        for (int i = 0; i < 5; ++i)
        {
            if (i < mPrizeRank)
            {
                CustomGUI.DrawTexture(mStarRect, Textures.StarEnable);
            }
            else
            {
                break;
            }

            mStarRect.x += StarSpan;
        }

        CustomGUI.DrawTexture(mExplanationBackgroundRect, Textures.ExplanationBackground);
        CustomGUI.DrawTexture(mExplanationRect, mPrizeExplanation);

        CustomGUI.Label(PointRect, mPoint, mPointStyle);

        CustomGUI.BeginGroup(mRenderingGroupRect);
        CustomGUI.DrawTexture(mRenderingBackgroundRect, Textures.RenderingBackground);
        CustomGUI.DrawTexture(mRenderingRect, Textures.Rendering);
        CustomGUI.DrawTexture(mHelpRect, Textures.Help);
        CustomGUI.EndGroup();
    }

    private void OnAppearFinish()
    {
        // Input goes to the prize view only once the panel has finished appearing, and the parent
        // menu stays disabled until OnDisappear re-enables it.
        mFlickRotation.Enable = true;
        mPinchZoom.Enable = true;
        mParentMenu.enabled = false;
    }

    private void OnDisappear()
    {
        // Spinning is stopped before rotation is disabled.
        mFlickRotation.Stop();
        mFlickRotation.Enable = false;
        mPinchZoom.Enable = false;
        mParentMenu.enabled = true;

        mPinchZoom.SetZoom(mPinchZoom.ZoomDefault);
    }

    private void OnDisappearFinish()
    {
        // Passes ID 0 once the panel has left; SetPrize destroys the current model before looking
        // the ID up.
        mPrize.SetPrize(0);

        // Looks the menu up by object name rather than using mParentMenu.
        CollectionMenu cm = GameObject.Find("CollectionMenu").GetComponent<CollectionMenu>();
        cm.EscapeBack = true;
    }

    private void OnZoom(float iZoom)
    {
        Vector3 position = mLocator.localPosition;
        // Only the distance along z changes, and its sign is dropped, so zoom -3 and 3 both give z
        // = 3.
        position.z = Mathf.Abs(iZoom);
        mLocator.localPosition = position;
    }
}
