/*
 * Holds the persistent game state. A single instance survives scene loads, reads every saved value
 * from PlayerPrefs into the static game classes on Awake, and writes them all back in SaveGame.
 * Saving happens on a timer in Update while the main screen is ready to shoot or can charge
 * bullets, and also when the application pauses or quits. Prize-generator assignments and prize
 * counts live in static maps that hold an entry for every ID in their ranges, so their setters
 * only update IDs already present.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
  /// <summary>
  /// Seconds of play before Update starts trying to autosave.
  /// </summary>
  public float SaveSeconds;
  /// <summary>
  /// Seconds between forced garbage collections in Update.
  /// </summary>
  public float GCIntervalSeconds = 2.0f;
  public const int MAJOR_VERSION = 0; // メジャーバージョン
  public const int MINOR_VERSION = 9; // マイナーバージョン
  private const string KEY_MAJOR_VERSION = "MajorVersion";
  private const string KEY_MINOR_VERSION = "MinorVersion";
  private const string KEY_IS_COMPLETE = "IsComplete";
  private const string KEY_COIN_COUNT = "CoinCount";
  private const string KEY_COIN_HEAL_TIME = "CoinHealTime";
  private const string KEY_BULLET_COUNT = "BulletCount";
  private const string KEY_GAME_POINT = "GamePoint";
  private const string KEY_LEVEL = "Level";
  private const string KEY_EXP = "Exp";
  private const string KEY_GUN_INDEX = "GunIndex";
  private const string KEY_BULLET_INDEX = "BulletIndex";
  private const string KEY_SPECIAL_BULLET = "SpecialBullet";
  private const string KEY_SHOP_SPECIAL = "ShopSpecial";
  private const string KEY_IS_FIRST_GENERATE = "IsFirstGenerate";
  private const string KEY_IS_FIRST_BULLET = "IsFirstBullet";
  private const string KEY_IS_HELP_READ = "IsHelpRead";
  private const string KEY_PLAYING_SLEEPING = "PlayingSleeping";
  private const string KEY_HORIZON_REVERS = "HorizonRevers";
  private const string KEY_VERTICAL_REVERS = "VerticalRevers";
  private const string KEY_BGM_MUTE = "BGMMute";
  private const string KEY_SE_MUTE = "SEMute";
  /// <summary>
  /// Per-level keys. The level is zero-padded to three digits, so level 7 uses
  /// SNAP_SHOOTING_007_TIME.
  /// </summary>
  private const string KEY_SNAP_SHOOTING_TIME = "SNAP_SHOOTING_{0:000}_TIME";
  private const string KEY_SNAP_SHOOTING_CLEAR = "SNAP_SHOOTING_{0:000}_CLEAR";
  private const string KEY_SNAP_SHOOTING_STAR = "SNAP_SHOOTING_{0:000}_STAR";
  /// <summary>
  /// Per-ID keys, padded the same way, so generator 12 uses PG_012_PID.
  /// </summary>
  private const string KEY_FORMAT_PRIZE_GENERATOR_PRIZE_ID = "PG_{0:000}_PID";
  private const string KEY_FORMAT_PRIZE_COUNT = "Prize_{0:000}_Count";
  public const int PRIZE_COUNT_MAX = 999;

  private GameMain mGameMain;
  private SnapShootingManager mSnapShootingManager;
  private float mElapsedSeconds;
  private float mGCElapsedSeconds;
  private static GameManager sInstance = null;
  private static int sSpecialBulletID = 0;
  /// <summary>
  /// InitializeGame fills both maps with one entry per ID in range. The setters never add keys.
  /// </summary>
  private static Dictionary<int, int> sPrizeGeneratorMap = new Dictionary<int, int>();
  private static Dictionary<int, int> sPrizeCounts = new Dictionary<int, int>();

  public static void SetSpecialBulletID(int iID) {
    sSpecialBulletID = iID;
  }

  public static int GetSpecialBulletID() {
    return sSpecialBulletID;
  }

  /// <summary>
  /// IDs outside the map are ignored here, and the getter returns 0 for them.
  /// </summary>
  public static void SetGeneratorPrizeID(int iID, int iPrizeID) {
    if (sPrizeGeneratorMap.ContainsKey(iID)) {
      sPrizeGeneratorMap[iID] = iPrizeID;
    }
  }

  public static int GetGeneratorPrizeID(int iID) {
    return sPrizeGeneratorMap.ContainsKey(iID) ? sPrizeGeneratorMap[iID] : 0;
  }
  public static int GetFirstPrizeGenerator() {
    return PlayerPrefs.GetInt(KEY_IS_FIRST_GENERATE, 0);
  }
  public static void SetFirstPrizeGenerator() {
    PlayerPrefs.SetInt(KEY_IS_FIRST_GENERATE, 1);
  }

  /// <summary>
  /// Counts are clamped to 0..PRIZE_COUNT_MAX, so 1200 is stored as 999.
  /// </summary>
  public static void SetPrizeCount(int iID, int iCount) {
    if (sPrizeCounts.ContainsKey(iID)) {
      sPrizeCounts[iID] = Mathf.Clamp(iCount, 0, PRIZE_COUNT_MAX);
    }
  }

  public static int GetPrizeCount(int iID) {
    return sPrizeCounts.ContainsKey(iID) ? sPrizeCounts[iID] : 0;
  }
  /// <summary>
  /// This flag works the other way from the rest: an unset key reads as 1, and SetFirstBullet
  /// stores 0.
  /// </summary>
  public static void SetFirstBullet() {
    PlayerPrefs.SetInt(KEY_IS_FIRST_BULLET, 0);
  }

  public static int GetFirstBullet() {
    return PlayerPrefs.GetInt(KEY_IS_FIRST_BULLET, 1);
  }
  public static void SetHelpRead() {
    PlayerPrefs.SetInt(KEY_IS_HELP_READ, 1);
  }

  public static int GetHelpRead() {
    return PlayerPrefs.GetInt(KEY_IS_HELP_READ, 0);
  }

  public static void SetPlayingSleeping(int sw) {
    PlayerPrefs.SetInt(KEY_PLAYING_SLEEPING, sw);
  }

  public static int GetPlayingSleeping() {
    return PlayerPrefs.GetInt(KEY_PLAYING_SLEEPING, 0);
  }

  public static void SetHorizonRevers(int sw) {
    PlayerPrefs.SetInt(KEY_HORIZON_REVERS, sw);
  }

  public static int GetHorizonRevers() {
    return PlayerPrefs.GetInt(KEY_HORIZON_REVERS, 0);
  }

  public static void SetVerticalRevers(int sw) {
    PlayerPrefs.SetInt(KEY_VERTICAL_REVERS, sw);
  }

  public static int GetVerticalRevers() {
    return PlayerPrefs.GetInt(KEY_VERTICAL_REVERS, 0);
  }

  public static void SetBGMMute(int sw) {
    PlayerPrefs.SetInt(KEY_BGM_MUTE, sw);
  }

  public static int GetBGMMute() {
    return PlayerPrefs.GetInt(KEY_BGM_MUTE, 0);
  }


  public static void SetSEMute(int sw) {
    PlayerPrefs.SetInt(KEY_SE_MUTE, sw);
  }

  public static int GetSEMute() {
    return PlayerPrefs.GetInt(KEY_SE_MUTE, 0);
  }

  public static void SetSnapShootingClear(int level, int clear) {
    string key = string.Format(KEY_SNAP_SHOOTING_CLEAR, level);
    PlayerPrefs.SetInt(key, clear);
  }

  public static int GetSnapShootingClear(int level) {
    string key = string.Format(KEY_SNAP_SHOOTING_CLEAR, level);
    return PlayerPrefs.GetInt(key, 0);
  }

  public static void SetSnapShootingTime(int level, float time) {
    string key = string.Format(KEY_SNAP_SHOOTING_TIME, level);
    PlayerPrefs.SetFloat(key, time);
  }

  /// <summary>
  /// A level with no saved time reads as 120 seconds.
  /// </summary>
  public static float GetSnapShootingTime(int level) {
    string key = string.Format(KEY_SNAP_SHOOTING_TIME, level);
    return PlayerPrefs.GetFloat(key, 120.0f);
  }

  public static void SetSnapShootingStar(int level, int star) {
    string key = string.Format(KEY_SNAP_SHOOTING_STAR, level);
    PlayerPrefs.SetInt(key, star);
  }

  /// <summary>
  /// A level with no saved stars reads as -1, which sets it apart from a stored count of zero or
  /// more.
  /// </summary>
  public static int GetSnapShootingStar(int level) {
    string key = string.Format(KEY_SNAP_SHOOTING_STAR, level);
    return PlayerPrefs.GetInt(key, -1);
  }

  /// <summary>
  /// Both go through the single instance, so InitializeGame must have run first.
  /// </summary>
  public static void Reset() {
    sInstance.ResetGame();
  }

  public static void Save() {
    sInstance.SaveGame();
  }

  /// <summary>
  /// Pausing runs the same tracking and save as quitting.
  /// </summary>
  void OnApplicationPause(bool iPause){
    if (iPause) {
      OnApplicationQuit();
    }
  }

  /// <summary>
  /// Returns how many prize IDs are collected, not a percentage.
  /// </summary>
  public int GetCollectionRate() {
    int[] prize_ids = Prizes.GetPrizeIDs();
    int collection = 0;
    for (int i = 0; i < prize_ids.Length; ++i) {
      if (Prizes.IsCollected(prize_ids[i])) {
        ++collection;
      }
    }
    return collection;
  }

  void OnApplicationQuit() {
    Native.TrackShootCount();
    Native.TrackPageView("/L/" + PlayerLevel.Get().ToString());
    Native.TrackPageView("/P/" + GetCollectionRate());
    SaveGame();
  }

  void Awake() {
    Property.init();
    mGameMain = null;
    mSnapShootingManager = null;
    mElapsedSeconds = 0f;
    InitializeGame();
  }

  void Start() {
    Native.HideIndicator();
    SetIPhoneFieldOfView();
    // Both objects are looked up by tag. In scenes without them, the references stay null.
    mGameMain = null;
    GameObject gm = GameObject.FindWithTag("GameMain");
    if (gm != null) {
      mGameMain = gm.GetComponent<GameMain>();
    }
    GameObject smGm = GameObject.FindWithTag("SnapShootingManager");
    if (smGm) {
      mSnapShootingManager = smGm.GetComponent<SnapShootingManager>();
    }
  }
  
  void SetIPhoneFieldOfView() {
    if (Application.platform == RuntimePlatform.IPhonePlayer) {
      GameObject mainCamera = GameObject.Find("MainCamera");
      // Applies only on iPhone builds; other platforms keep the camera's own field of view.
      mainCamera.camera.fieldOfView = 72.5f;
    }
  }

  void Update() {
    // Once the save timer runs out it stays run out. Each frame then either finds GameMain again
    // when it is missing, or saves if the main screen can shoot or charge bullets. The timer
    // resets only after a save.
    if (mElapsedSeconds >= SaveSeconds) {
      if (mGameMain == null) {
        GameObject gm = GameObject.FindWithTag("GameMain");
        if (gm != null) {
          mGameMain = gm.GetComponent<GameMain>();
        }
      } else if (mGameMain.IsToShooting() || mGameMain.IsChargeableBullets()) {
        SaveGame();
        mElapsedSeconds = 0f;
      }
    } else {
      mElapsedSeconds += Time.deltaTime;
    }

    // Garbage collection is forced every GCIntervalSeconds, whatever the game state.
    if (mGCElapsedSeconds >= GCIntervalSeconds) {
      System.GC.Collect();
      mGCElapsedSeconds = 0f;
    } else {
      mGCElapsedSeconds += Time.deltaTime;
    }
  }

  void InitializeGame() {
    // Any second copy destroys itself, so only the first instance stays alive and saves.
    if (sInstance != null) {
      Destroy(gameObject);
      return;
    }
    sInstance = this;
    DontDestroyOnLoad(gameObject);

    // Each GetInt default applies only to a key that was never saved, so a fresh game starts with
    // 5 coins, level 1 and no points.
    GameState.Set(GameState.IS_COMPLETE, GetInt(KEY_IS_COMPLETE, 0) == 0 ? false : true);
    PlayCoin.Set(GetInt(KEY_COIN_COUNT, 5));
    Cartridge.SetBulletCount(GetInt(KEY_BULLET_COUNT, 0));
    GamePoint.Set(GetInt(KEY_GAME_POINT, 0));
    PlayerLevel.Initialize(GetInt(KEY_LEVEL, 1), GetInt(KEY_EXP, 0));
    Upgrade.SetGunIndex(GetInt(KEY_GUN_INDEX, 0));
    Upgrade.SetBulletIndex(GetInt(KEY_BULLET_INDEX, 0));
    sSpecialBulletID = GetInt(KEY_SPECIAL_BULLET, 0);
    SpecialBullet.SetShopSpecialCount(GetInt(KEY_SHOP_SPECIAL, 0));
    // The coin heal time is stored as DateTime text and parsed back here. If no value was saved,
    // the current time is used.
    System.DateTime date_time = System.DateTime.Now;
    if (HasKey(KEY_COIN_HEAL_TIME)) {
      date_time = System.DateTime.Parse(GetString(KEY_COIN_HEAL_TIME, null));
    }
    PlayCoin.Initialize(date_time);
    sPrizeGeneratorMap.Clear();
    // Every ID in range gets an entry, with 0 for IDs never saved, so SaveGame can index the maps
    // directly.
    for (int i = PrizeGenerator.ID_MIN; i <= PrizeGenerator.ID_MAX; i++) {
      string key = string.Format(KEY_FORMAT_PRIZE_GENERATOR_PRIZE_ID, i);
      sPrizeGeneratorMap.Add(i, GetInt(key, 0));
    }
    sPrizeCounts.Clear();
    for (int i = Prizes.ID_MIN; i <= Prizes.ID_MAX; i++) {
      string key = string.Format(KEY_FORMAT_PRIZE_COUNT, i);
      sPrizeCounts.Add(i, GetInt(key, 0));
    }
  }

  void SaveGame() {
    bool isSaveInput = false;
    if (sInstance == null) {
      return;
    }
    SetInt(KEY_MAJOR_VERSION, MAJOR_VERSION);
    SetInt(KEY_MINOR_VERSION, MINOR_VERSION);
    SetInt(KEY_IS_COMPLETE, GameState.Get(GameState.IS_COMPLETE) ? 1 : 0);
    SetInt(KEY_COIN_COUNT, PlayCoin.Get());
    SetString(KEY_COIN_HEAL_TIME, PlayCoin.GetPreviousHealTime().ToString());
    SetInt(KEY_BULLET_COUNT, Cartridge.GetBulletCount());
    SetInt(KEY_GAME_POINT, GamePoint.Get());
    SetInt(KEY_LEVEL, PlayerLevel.Get());
    SetInt(KEY_EXP, PlayerLevel.GetExp());
    SetInt(KEY_GUN_INDEX, Upgrade.GetGunIndex());
    SetInt(KEY_BULLET_INDEX, Upgrade.GetBulletIndex());
    SetInt(KEY_SPECIAL_BULLET, sSpecialBulletID);
    SetInt(KEY_SHOP_SPECIAL, SpecialBullet.GetShopSpecialCount());

    // While snap shooting is playing, the generator assignments are taken from the manager's
    // temporary arrays instead of sPrizeGeneratorMap.
    if (mSnapShootingManager && mSnapShootingManager.IsPlaying()) {
      isSaveInput = true;
      int num = mSnapShootingManager.GetTempPrizeNum();
      PrizeGenerator[] generator = mSnapShootingManager.GetTempPrizeGenerator();
      int[] prize = mSnapShootingManager.GetTempPrizeID();
      SaveInputGenerator(num, generator, prize);
    }

    if (!isSaveInput) {
      for(int i=PrizeGenerator.ID_MIN; i <= PrizeGenerator.ID_MAX; i++) {
        string key = string.Format(KEY_FORMAT_PRIZE_GENERATOR_PRIZE_ID, i);
        SetInt(key, sPrizeGeneratorMap[i]);
      }
    }

    for (int i = Prizes.ID_MIN; i <= Prizes.ID_MAX; i++) {
      string key = string.Format(KEY_FORMAT_PRIZE_COUNT, i);
      SetInt(key, sPrizeCounts[i]);
    }

    // Writes all the values set above to storage.
    PlayerPrefs.Save();
  }

  /// <summary>
  /// For each generator ID, the first of the first num entries with that ID supplies the prize; an
  /// ID with no entry is saved as 0. Both arrays must hold at least num items. Always returns true.
  /// </summary>
  public bool SaveInputGenerator(int num, PrizeGenerator[] generator, int[] prize) {
    for(int i = PrizeGenerator.ID_MIN; i <= PrizeGenerator.ID_MAX; i++) {
      bool isSetup = false;
      for(int j = 0; j < num; j++) {
        if((generator[j] != null) && generator[j].ID == i) {
          isSetup = true;
          string key = string.Format(KEY_FORMAT_PRIZE_GENERATOR_PRIZE_ID, i);
          SetInt(key, prize[j]);
          break;
        }
      }
      if (!isSetup) {
        string key = string.Format(KEY_FORMAT_PRIZE_GENERATOR_PRIZE_ID, i);
        SetInt(key, 0);
      }
    }
    return true;
  }

  /// <summary>
  /// Deletes every saved key, not only the ones listed here, then quits.
  /// </summary>
  void ResetGame() {
    PlayerPrefs.DeleteAll();
    sInstance = null;
    Application.Quit();
  }

  bool HasKey(string iKey) {
    return PlayerPrefs.HasKey(iKey);
  }

  void SetInt(string iKey, int iValue) {
    PlayerPrefs.SetInt(iKey, iValue);
  }

  void SetFloat(string iKey, float iValue) {
    PlayerPrefs.SetFloat(iKey, iValue);
  }

  void SetString(string iKey, string iValue) {
    PlayerPrefs.SetString(iKey, iValue);
  }

  /// <summary>
  /// These instance getters check HasKey first, so the default applies only to missing keys.
  /// </summary>
  int GetInt(string iKey, int iDefault) {
    return HasKey(iKey) ? PlayerPrefs.GetInt(iKey) : iDefault;
  }

  float GetFloat(string iKey, float iDefault) {
    return HasKey(iKey) ? PlayerPrefs.GetFloat(iKey) : iDefault;
  }

  string GetString(string iKey, string iDefault) {
    return HasKey(iKey) ? PlayerPrefs.GetString(iKey) : iDefault;
  }
}
