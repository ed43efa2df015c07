/*
 * Builds the upgrade screen: a points panel under the menu title, then a gun card with the bullet
 * card below it, centred in the menu background. UpdateStatus refreshes both cards from Upgrade
 * and sends OnUpdate through this object's hierarchy and OnUpgrade to the object tagged GameMain.
 * It runs on Start, on each OnAppear and after each paid upgrade. Card presses arrive by
 * SendMessage and are ignored while IsControl is false.
 */
using UnityEngine;

public class UpgradeMenu : Menu
{
    [System.Serializable]
    public class TextureParameters
    {
        public Texture2D UpgradePointBase;
    }

    public TextureParameters Textures;
    public Rect GamePointRect;
    public StageFont GamePointFont;
    public Color GamePointFontColor;
    public UpgradeItemUI GunUI;
    public UpgradeItemUI BulletUI;
    public Texture2D[] GunTextures;
    public Texture2D[] BulletTextures;
    Rect mUpgradePointRect;
    GUIStyle mGamePointStyle;

    void UpdateStatus()
    {
        GunUI.SetParameters(Upgrade.GetCurrentGun());
        BulletUI.SetParameters(Upgrade.GetCurrentBullet());
        gameObject.BroadcastMessage("OnUpdate");
        GameObject.FindWithTag("GameMain").BroadcastMessage("OnUpgrade");
        // Preview textures are indexed by tier, so each array needs one entry per tier. The new
        // image appears on the next Render.
        GunUI.Textures.Rendering = GunTextures[Upgrade.GetCurrentGunIndex()];
        BulletUI.Textures.Rendering = BulletTextures[Upgrade.GetCurrentBulletIndex()];
    }

    void Awake()
    {
        // Menu's own setup runs before its background and title rects are read below.
        base.Awake();
        SetAppearDirection(-1);
        Rect backgroundRect = GetBackgroundRect();
        Rect titleRect = GetTitleRect();
        // Centres the panel horizontally, so a 600-wide background with a 400-wide texture puts it
        // at x = 100.
        mUpgradePointRect.x = (backgroundRect.width - Textures.UpgradePointBase.width) * 0.5f;
        mUpgradePointRect.y = titleRect.y + titleRect.height;
        mUpgradePointRect.width = Textures.UpgradePointBase.width;
        mUpgradePointRect.height = Textures.UpgradePointBase.height;
        GamePointFont.IsChanged();
        mGamePointStyle = new GUIStyle();
        mGamePointStyle.font = GamePointFont.GetCurrent();
        mGamePointStyle.normal.textColor = GamePointFontColor;
        mGamePointStyle.alignment = TextAnchor.MiddleRight;
        GunUI.Initialize();
        GunUI.SetCallback(gameObject, "UpgradeGun");
        // Initialize must come before GetWidth, because the card's width is set from its
        // background texture there.
        GunUI.SetX((backgroundRect.width - GunUI.GetWidth()) * 0.5f);
        GunUI.SetY(mUpgradePointRect.y + mUpgradePointRect.height);
        BulletUI.Initialize();
        BulletUI.SetCallback(gameObject, "UpgradeBullet");
        BulletUI.SetX(GunUI.GetX());
        BulletUI.SetY(GunUI.GetY() + GunUI.GetHeight());
    }

    void Start()
    {
        UpdateStatus();
    }

    void OnRenderGUI()
    {
        CustomGUI.DrawTexture(mUpgradePointRect, Textures.UpgradePointBase);
        CustomGUI.Label(GamePointRect, GamePoint.Get().ToString(), mGamePointStyle);
        GunUI.Render();
        BulletUI.Render();
    }

    void OnAppear()
    {
        UpdateStatus();
    }

    void UpgradeGun()
    {
        if (!IsControl())
            return;
        // Passing false makes the upgrade charge points, and a failed charge leaves everything
        // unchanged.
        if (Upgrade.UpgradeGun(false))
        {
            Sounds.Play(Sounds.SE_UPGRADE);
            UpdateStatus();
        }
    }

    void UpgradeBullet()
    {
        if (!IsControl())
            return;
        if (Upgrade.UpgradeBullet(false))
        {
            Sounds.Play(Sounds.SE_UPGRADE);
            UpdateStatus();
        }
    }
}
