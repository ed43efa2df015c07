/*
 * Keeps the point total in one static value, clamped to 0..MAX on every change.
 */
using UnityEngine;

public class GamePoint {
  public const int MAX = 999999999;

  private static int sGamePoint = 0;

  public static int Set(int iPoint) {
    sGamePoint = Mathf.Clamp(iPoint, 0, MAX);
    return Get();
  }

  public static int Get() {
    return sGamePoint;
  }

  /// <summary>
  /// Returns the change actually applied after clamping: at MAX minus 10, adding 100 returns 10.
  /// </summary>
  public static int Add(int iPoint) {
    int temp = Get();
    Set(temp + iPoint);
    return Get() - temp;
  }
}
