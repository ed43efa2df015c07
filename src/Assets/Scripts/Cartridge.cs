/*
 * Keeps one static bullet count, clamped to 0..MAX on every change.
 */
using UnityEngine;

//!< 銃のカートリッジに入っている弾数を管理する
public class Cartridge {
  public const int MAX = 999;

  private static int sBulletCount = 0;

  public static int SetBulletCount(int iCount) {
    sBulletCount = Mathf.Clamp(iCount, 0, MAX);
    return GetBulletCount();
  }

  public static int GetBulletCount() {
    return sBulletCount;
  }

  public static int AddBulletCount(int iCount) {
    int temp = GetBulletCount();
    SetBulletCount(temp + iCount);
    // Returns the change actually applied: with 990 loaded, adding 30 stores 999 and returns 9.
    return GetBulletCount() - temp;
  }
}
