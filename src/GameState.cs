/*
 * Stores game states as bit flags in one static integer, one bit per constant below, so several
 * states can be on at once.
 */
using UnityEngine;

public class GameState {
  public const int PAUSE = 0;
  public const int SHOOTING = 1;
  public const int QUEST = 2;
  public const int ALL_COLLECTED = 3;
  public const int IS_COMPLETE = 4;
  public const int UNLIMITED_SPECIAL_ZONE = 5;
  public const int PRIZE_ROOM = 6;
  public const int SETTELEMENT = 7;
  public const int SNAP_SHOOTING = 8;
  public const int ADJUST_SCREEN = 9;
  public const int STAGE_CLEAR = 10;

  public static int sState = 0;

  /// <summary>
  /// The index is masked to its low five bits so the shift stays inside an int. QUEST (2) sets the
  /// bit worth 4.
  /// </summary>
  public static void Set(int iState, bool iEnable) {
    if (iEnable) {
      sState |= (1 << (iState & 0x1F));
    } else {
      sState &= ~(1 << (iState & 0x1F));
    }
  }

  public static bool Get(int iState) {
    return ((sState & (1 << iState)) != 0);
  }
}
