/*
 * Credits purchased coins one at a time with an animation and sound, and records purchased bazooka
 * shots. The pending coin count lives in paidCoins and is mirrored into PlayerPrefs after every
 * change. Coins not yet credited when the app stops are picked up again by Start on the next
 * launch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopReceiver : MonoBehaviour
{
	//=========================================================================
	// Constant Members
	//=========================================================================
    /// <summary>
    /// コインキー
    /// </summary>
    private const string KEY_ADD_COINS = "paid_coins";
    
    /// <summary>
    /// addItem matches labels against these: a coin label is this prefix followed by an amount,
    /// while the bazooka label must match exactly.
    /// </summary>
    private const string LABEL_COINS = "coins"; 
    private const string LABEL_BAZOOKA = "specialbazooka"; 
	//=========================================================================
	// Flags and Enums
	//=========================================================================
	//=========================================================================
	// Variables
	//=========================================================================
	/// <summary>
	/// 有料コイン
	/// </summary>
	private int paidCoins = 0;
	
	//=========================================================================
	// Methods for/from SuperClass/Interfaces
	//=========================================================================
	//=========================================================================
	// Internal Methods
	//=========================================================================
	//-------------------------------------------------------------------------
	// Private Methods
	//-------------------------------------------------------------------------
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() {

        // Resumes crediting any coins left pending by an earlier session.
        paidCoins = PlayerPrefs.GetInt(KEY_ADD_COINS, 0);
        if (paidCoins > 0) {
            StartCoroutine(addCoins());
        }
    }
	//========================================
	// すべてのコインが散らばってから保存に行くと、プレイヤーが途中でアプリをkillしたら、ユーザーの円玉が強奪されてしまうので、
	// １枚ずつ計上するしかないとは思う。
	//========================================
	//-------------------------------------------------------------------------
	// Protected Methods
	//-------------------------------------------------------------------------
	//-------------------------------------------------------------------------
	// Public Methods
	//-------------------------------------------------------------------------
    /// <summary>
    /// Adds the item.
    /// </summary>
    /// <param name='iLabel'>
    /// I label.
    /// </param>
    public void addItem(string iLabel)
    {
        if (iLabel != null) {
            // Example: coins250 passes the length check and adds 250. A bare coins label is too
            // short and adds nothing, and a suffix that is not an integer makes int.Parse throw.
            if (iLabel.Length > LABEL_COINS.Length && iLabel.Substring(0, LABEL_COINS.Length) == LABEL_COINS) {
                // コイン
                int coin = int.Parse(iLabel.Substring(LABEL_COINS.Length));
                paidCoins += coin;
                StartCoroutine(addCoins());
                SavePaidCoins();
            } else if (iLabel == LABEL_BAZOOKA) {
                // バズーカ
                SpecialBullet.AddShopSpecialCount(1);
            }
            // Runs for every non-null label, even one that matches neither product.
            GameManager.Save();
        }
    }

	/**
	 * 商品のアドオンからコインを励起する
	 */ 
	public void addCoin(int iCoinCount)
	{
		// Negative counts are ignored; zero still starts the coroutine, which exits at once.
		if(iCoinCount < 0)
		{
			return;
		}
		paidCoins += iCoinCount;
		StartCoroutine(addCoins());
		SavePaidCoins();
		GameManager.Save();
	}
	
    private IEnumerator addCoins() {
        GameObject playCoin = GameObject.Find("Coin");
        // Several runs can overlap and share the counter, yet together they credit exactly the
        // queued total.
        while (paidCoins > 0) {
            PlayCoin.Add(1);
            paidCoins -= 1;
            playCoin.animation.Play("Coin_Action");
            if (GameManager.GetSEMute() == 0) {
                audio.Play();
            }
            // Saving the remainder after each coin keeps the stored count equal to what is still
            // owed.
            SavePaidCoins();
            yield return new WaitForSeconds(0.3f);
            if (paidCoins <= 0) {
                break;
            }
        }
        GameManager.Save();
    }

    /// <summary>
    /// Saves the paid coins.
    /// </summary>
    public void SavePaidCoins() {
        PlayerPrefs.SetInt(KEY_ADD_COINS, paidCoins);
    }
}
