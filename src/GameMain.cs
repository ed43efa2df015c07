/*
 * Runs the main play screen. On start it indexes every object tagged Root by name and deactivates
 * all but itself, then caches the managers, the player, the bear and the named GUI elements. Each
 * frame it decides whether a quest may begin, enables snap shooting and the charge button, and
 * redraws points, level and the experience gauge. Button presses arrive as messages and either
 * fire through ToShooting or open a menu through BootMenu, which freezes time and activates the
 * matching root; Resume undoes that. The static sFromPrizeRoom flag survives a scene load, so
 * returning from the prize room reopens the collection menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameMain : MonoBehaviour
{
  /// <summary>
  /// Static so it survives the scene load started by BootPrizeRoom. The next Start reads it, and
  /// BootMenu clears it once it has sent the boot message.
  /// </summary>
  private static bool sFromPrizeRoom = false;

  private Dictionary<string, GameObject> mRootMap;
  private QuestManager mQuestManager;
  private SnapShootingManager mSnapShootingManager;
  private Information mInformation;
  private Player mPlayer;
  private Bear mBear;
  private Button mChargeBulletsButton;
  private GUIText mGamePoint;
  private GUIText mLevel;
  private GUIText mExp;
  private Transform mExpGauge;
  private Vector3 mExpGaugePosition;
  private Vector3 mExpGaugeScale;
  private GUITexture mComplete;
  /// <summary>
  /// Time scale saved by BootMenu before it freezes time, and restored by Resume.
  /// </summary>
  private float mBackupTimeScale;
  private bool mIsToShooting;
  private Curtain mCurtain;
  private Transform mCollectionGauge;
  private GUIText mCollectionRate;
  private Vector3 mCollectionGaugePosition;
  private Vector3 mCollectionGaugeScale;

  /// <summary>
  /// Set in Awake; CreateObject parents every instance it makes under this transform.
  /// </summary>
  private static Transform sInstance = null;

  public static Transform CreateObject(Transform iOriginal, Vector3 iPosition, Quaternion iRotation) {
    Transform t = (Transform)Instantiate(iOriginal, iPosition, iRotation);
    t.parent = GameMain.sInstance;
    return t;
  }

  public bool IsChargeableBullets() {
    return mChargeBulletsButton.enabled;
  }

  public bool IsToShooting() {
    return mIsToShooting;
  }

  /// <summary>
  /// Only resets fields here. Scene lookups are left to Start, which runs after every Awake in the
  /// scene.
  /// </summary>
  private void Awake() {
    sInstance = transform;
    mRootMap = new Dictionary<string, GameObject>();
    mQuestManager = null;
    mSnapShootingManager = null;
    mPlayer = null;
    mBear = null;
    mChargeBulletsButton = null;
    mGamePoint = null;
    mLevel = null;
    mExp = null;
    mExpGauge = null;
    mExpGaugePosition = Vector3.zero;
    mExpGaugeScale = Vector3.zero;
    mComplete = null;
    mBackupTimeScale = 0;
    mIsToShooting = false;
  }

  // Use this for initialization
  private void Start () {
    // Each Root object is keyed by its name, so names must be unique or Add throws. Every root
    // except this object is deactivated until BootMenu activates it.
    GameObject[] root_objects = GameObject.FindGameObjectsWithTag("Root");
    for (int i = 0; i < root_objects.Length; i++) {
      mRootMap.Add(root_objects[i].name, root_objects[i]);
      if (root_objects[i] != gameObject) {
        root_objects[i].SetActiveRecursively(false);
      }
    }
    mQuestManager = GameObject.FindWithTag("QuestManager").GetComponent<QuestManager>();
    mSnapShootingManager = GameObject.FindWithTag("SnapShootingManager").GetComponent<SnapShootingManager>();
    mInformation = GameObject.FindWithTag("Information").GetComponent<Information>();
    mPlayer = GameObject.FindWithTag("Player").GetComponent<Player>();
    mBear = GameObject.FindWithTag("Bear").GetComponent<Bear>();

    // GUI children are matched by exact name, and an element that is not found stays null.
    // ExpGauge and CollectionGauge must exist, because their transforms are read just below.
    Transform[] gui_transforms = GameObject.FindWithTag("GUI").GetComponentsInChildren<Transform>();
    for (int i = 0; i < gui_transforms.Length; i++) {
      if (gui_transforms[i].name == "ChargeBullets") {
        mChargeBulletsButton = gui_transforms[i].GetComponent<Button>();
      } else if (gui_transforms[i].name == "GamePoint") {
        mGamePoint = gui_transforms[i].GetComponent<GUIText>();
      } else if (gui_transforms[i].name == "Level") {
        mLevel = gui_transforms[i].GetComponent<GUIText>();
      } else if (gui_transforms[i].name == "Exp") {
        mExp = gui_transforms[i].GetComponent<GUIText>();
      } else if (gui_transforms[i].name == "ExpGauge") {
        mExpGauge = gui_transforms[i];
      } else if (gui_transforms[i].name == "Complete") {
        mComplete = gui_transforms[i].GetComponent<GUITexture>();
      } else if (gui_transforms[i].name == "CollectionGauge") {
        mCollectionGauge = gui_transforms[i];
      } else if (gui_transforms[i].name == "CollectionRate") {
        mCollectionRate = gui_transforms[i].GetComponent<GUIText>();
      }
    }
    // The original position and scale describe the full-width gauge. Update and
    // UpdateCollectionGauge shrink from these stored values each time, so the changes do not
    // compound.
    mExpGaugePosition = mExpGauge.localPosition;
    mExpGaugeScale = mExpGauge.localScale;
    mCollectionGaugePosition = mCollectionGauge.localPosition;
    mCollectionGaugeScale = mCollectionGauge.localScale;

    // PRIZE_ROOM is cleared before calling BootMenu, because BootMenu refuses to open anything
    // while that state is set.
    if (sFromPrizeRoom) {
      System.GC.Collect();
      GameState.Set(GameState.PRIZE_ROOM, false);
      BootMenu("CollectionMenu");
    }
    InitializeFirstPrizes();
    GameObject curtainSp = GameObject.Find("Curtain_Special");
    mCurtain = (Curtain)curtainSp.GetComponent("Curtain");
    UpdateCollectionGauge();
  }

  // Update is called once per frame
  private void Update () {
    // Recomputed every frame before the early returns, so the screen rate stays current during
    // quests and snap shooting too.
    ResolutionAdjustment.CalculateScreenRate();

    if (GameState.Get(GameState.QUEST)) {
      return;
    }
    if (GameState.Get(GameState.SNAP_SHOOTING)) {
      return;
    }

    // A quest starts only when all of these hold: a quest is waiting, no snap shooting is playing,
    // the player is waiting or about to wait, the bear is idle and not in repair mode, and the
    // information queue is empty.
    Player.EState state = mPlayer.GetState();
    bool is_playerReady = mPlayer.GetState() == Player.EState.WAITING;
    bool is_readyBear = is_playerReady || state == Player.EState.TO_WAIT;
    bool is_waitingBear = !mBear.IsRepairMode() && mBear.GetState() == "Wait";
    if (mQuestManager.IsWaitQuest() && !mSnapShootingManager.IsPlaying() &&
        is_readyBear && is_waitingBear && mInformation.GetQueueCount() == 0) {
      mQuestManager.StartQuest();
      mBear.Escape();
      is_waitingBear = false;
    }
    if (is_readyBear) {
      mSnapShootingManager.SetStartEnable();
    }
    else {
      mSnapShootingManager.SetStartDisable();
    }

    // The states are read again instead of relying on the early returns, so a change made by the
    // calls above in this frame takes effect at once.
    if (GameState.Get(GameState.QUEST) || GameState.Get(GameState.SNAP_SHOOTING)) {
      mChargeBulletsButton.enabled = false;
      mIsToShooting = false;
    }
    else {
      mChargeBulletsButton.enabled = mBear.IsChargeableBullets();
      mIsToShooting = mPlayer.IsToShooting();
    }
    mGamePoint.text = GamePoint.Get().ToString();
    mLevel.text = "Lv" + PlayerLevel.Get().ToString();

    int exp = PlayerLevel.GetExp();
    int exp_up = PlayerLevel.GetLevelUpExp();
    // A zero level-up requirement gives an empty gauge instead of dividing by zero.
    float exp_ratio = (exp_up > 0) ? ((float)exp / exp_up) : 0;
    mExp.text = string.Format("{0}/{1}", exp, exp_up);
    Vector3 pos = mExpGaugePosition;
    // Shifting left by half the lost width keeps the left edge fixed. With scale.x 2 and ratio
    // 0.25, the centre moves 0.75 left and the width becomes 0.5, so the left edge stays 1 left of
    // the original centre.
    pos.x -= mExpGaugeScale.x * (1.0f-exp_ratio) * 0.5f;
    mExpGauge.localPosition = pos;
    pos = mExpGaugeScale;
    pos.x *= exp_ratio;
    mExpGauge.localScale = pos;

    mComplete.enabled = GameState.Get(GameState.ALL_COLLECTED);

    // Escape opens the debug menu only when the game is not paused and only in scenes that include
    // a DebugMenu root.
    if (!GameState.Get(GameState.PAUSE) && Input.GetKeyDown(KeyCode.Escape) && mRootMap.ContainsKey("DebugMenu")) {
      BootMenu("DebugMenu");
    }
  }

  /// <summary>
  /// Called by name through Unity messaging; names not listed here are ignored.
  /// </summary>
  void OnButtonPress(string iName) {
    switch (iName) {
      case "Help":
        BootMenu("HelpMenu");
        break;
      case "Shop":
        BootMenu("ShoppingMall");
        break;
      case "Collection":
        BootMenu("CollectionMenu");
        break;
      case "Upgrade":
        BootMenu("UpgradeMenu");
        break;
      case "ChargeBullets":
        mBear.ChargeBullets();
        break;
      case "Bullet":
        ToShooting(false, false);
        break;
      case "Special":
        ToShooting(true, false);
        break;
      case "ShopSpecial":
        ToShooting(false, true);
        break;
      case "Setting":
        BootMenu("SettingMenu");
        break;
      case "SnapShooting":
        ToSnapShooting();
        break;
    }
  }

  /// <summary>
  /// Special and shop-special shots first try to arm their mode and stop if the player did not take
  /// it. Ordinary bullets skip this step.
  /// </summary>
  void ToShooting(bool iIsSpecial, bool iIsShopSpecial) {
    if (iIsSpecial) {
      mPlayer.SetSpecial();
      if (!mPlayer.IsSpecial()) {
        return;
      }
    }
    else if (iIsShopSpecial) {
      mPlayer.SetShopSpecial();
      if (!mPlayer.IsShopSpecial()) {
        return;
      }
    }
	UpdateCollectionGauge();

    // After the gauge refresh, the shot needs GetShooting to allow it and the player to be ready
    // to shoot or snap shooting. Only then is the cartridge loaded, the bear sent to wait and the
    // shot counted.
    if (!GetShooting()) {
      return;
    }
    if (!mPlayer.IsSnapShooting() && !mPlayer.IsToShooting()) {
      return;
    }
    mPlayer.ToShooting();
    Sounds.Play(Sounds.SE_CARTRIDGE_IN);
    mBear.ToWait();
    ++Native.ShootCount;
  }

  /// <summary>
  /// Opens the snap-shooting menu when it is allowed; otherwise, if snap shooting is already
  /// running, the same button stops it.
  /// </summary>
  void ToSnapShooting() {
    if (GetSnapShooting()) {
      BootMenu("SnapShootingMenu");
    }
    else if (GameState.Get(GameState.SNAP_SHOOTING)) {
      mSnapShootingManager.QuestDiscontinuation();
    }
  }

  /// <summary>
  /// With the curtain open, shooting is always allowed. With it closed, at least one active
  /// generator must hold a first child prize that has not dropped yet.
  /// </summary>
  public bool GetShooting() {
    if (!mCurtain.IsOpen()) {
      int awakenPrizeGeneratorCnt = 0;
      GameObject[] prizeGenerators = GameObject.FindGameObjectsWithTag("PrizeGenerator");
      for (int i = 0; i < prizeGenerators.Length; i++){
        PrizeGenerator prizeGenerator = prizeGenerators[i].GetComponent<PrizeGenerator>();
        if(prizeGenerator.IsPrizeActive()){
          Transform prize = prizeGenerator.transform.GetChild(0);
          if(prize != null){
            Prize p = (Prize)prize.gameObject.GetComponent("Prize");
            if(!p.IsDrop()){
              awakenPrizeGeneratorCnt++;
              continue;
            }
          }
        }
      }
      if (awakenPrizeGeneratorCnt == 0) {
        return false;
      }
    }
    return true;
  }

  /// <summary>
  /// Each check can refuse on its own: a repair object still moving, the bear in repair mode, the
  /// player not ready, or the manager not ready.
  /// </summary>
  public bool GetSnapShooting() {
    if (IsRepairObject()) {
      return false;
    }
    if (mBear.IsRepairMode()) {
      return false;
    }
    if (!mPlayer.IsToSnapShooting(true)) {
      return false;
    }
    if (!mSnapShootingManager.GetReady()) {
      return false;
    }
    return true;
  }

  /// <summary>
  /// A repair object counts while its rigidbody is not kinematic. Destroyed entries fail the Unity
  /// object test and are skipped.
  /// </summary>
  bool IsRepairObject() {
    GameObject[] repairs = GameObject.FindGameObjectsWithTag("RepairObject");
    foreach (GameObject repair in repairs) {
      if (repair) {
        Rigidbody body = repair.rigidbody;
        if (!body.isKinematic) {
          return true;
        }
      }
    }
    return false;
  }

  /// <summary>
  /// Empty receivers for the messages that BootMenu and Resume broadcast from this object, so each
  /// broadcast has a receiver on this object itself.
  /// </summary>
  void PauseGameMain(string iName) {
  }

  void ResumeGameMain() {
  }

  /// <summary>
  /// Refuses while the prize room, pause, shooting, quest or snap-shooting state is set. A name
  /// found among the Root objects is shown in place, with time frozen and music lowered; any other
  /// name is loaded as a scene. PAUSE is set in both cases.
  /// </summary>
  void BootMenu(string iName) {
    if (GameState.Get(GameState.PRIZE_ROOM)) {
      return;
    }
    if (GameState.Get(GameState.PAUSE)) {
      return;
    }
    if (GameState.Get(GameState.SHOOTING)) {
      return;
    }
    if (GameState.Get(GameState.QUEST)) {
      return;
    }
    if (GameState.Get(GameState.SNAP_SHOOTING)) {
      return;
    }
    GameState.Set(GameState.PAUSE, true);
    if (iName == "ShoppingMall") {
      Native.enableAds(false);
    }

    if (mRootMap.ContainsKey(iName)) {
      mBackupTimeScale = Time.timeScale;
      Time.timeScale = 0.0f;
      gameObject.BroadcastMessage("PauseGameMain", iName);
      Sounds.SetBGMVolume(0.2f);
      mRootMap[iName].SetActiveRecursively(true);
      // BootFromPrizeRoom is sent instead of Boot when the player arrives back from the prize
      // room.
      mRootMap[iName].SendMessage(sFromPrizeRoom ? "BootFromPrizeRoom" : "Boot", gameObject);
      sFromPrizeRoom = false;
    } else {
      Application.LoadLevel(iName);
    }
  }

  /// <summary>
  /// Runs once per saved game, because the stored flag stops later calls. Every generator except
  /// the one named PG_001_000 generates a prize, and then the flag is set.
  /// </summary>
  void InitializeFirstPrizes(){
    if (GameManager.GetFirstPrizeGenerator() == 1) {
      return;
    }
    GameObject[] prizeGenerators = GameObject.FindGameObjectsWithTag("PrizeGenerator");
    for (int i = 0; i < prizeGenerators.Length; i++){
      PrizeGenerator prizeGenerator = prizeGenerators[i].GetComponent<PrizeGenerator>();
      if(prizeGenerator.name != "PG_001_000"){
        prizeGenerator.Generate();
      }
    }
    GameManager.SetFirstPrizeGenerator();
  }
  
  /// <summary>
  /// The ratio is the number of collected IDs over the IDs scanned, from 0 up to the loop bound.
  /// all always ends equal to that bound, so it is never zero. Half collected gives a half-width
  /// gauge and the text "50.0%".
  /// </summary>
  public void UpdateCollectionGauge(){
    int all = 0;
    int collection = 0;
    for (int i = 0; i < 126; ++i) {
      ++all;
      if (Prizes.IsCollected(i)) {
        ++collection;
      }
    }
    float exp_ratio = (float)collection / all;
    Vector3 pos = mCollectionGaugePosition;
    pos.x -= mCollectionGaugeScale.x * (1.0f-exp_ratio) * 0.5f;
    mCollectionGauge.localPosition = pos;
    pos = mCollectionGaugeScale;
    pos.x *= exp_ratio;
    mCollectionGauge.localScale = pos;
    mCollectionRate.text = string.Format("{0:0.0}%", 100 * exp_ratio);
  }
  
  /// <summary>
  /// A null name, as BootPrizeRoom passes, skips hiding a menu but still restores the music, the
  /// time scale and the pause flag.
  /// </summary>
  void Resume(string iName) {
    if (iName != null) {
      mRootMap[iName].SetActiveRecursively(false);
    }
    Sounds.SetBGMVolume(0.3f);
    Time.timeScale = mBackupTimeScale;
    GameState.Set(GameState.PAUSE, false);
    gameObject.BroadcastMessage("ResumeGameMain");
  }

  void OnMenuAppearFinish(){
  }

  void OnMenuDisappear(){
  }

  /// <summary>
  /// PRIZE_ROOM is set before resuming so BootMenu stays blocked during the switch. The static
  /// sFromPrizeRoom survives LoadLevel and tells the next Start to reopen the collection menu.
  /// </summary>
  void BootPrizeRoom(string iName) {
    GameState.Set(GameState.PRIZE_ROOM, true);
    Resume(null);
    sFromPrizeRoom = true;
    Application.LoadLevel("PrizeRoom");
  }
}
