/*
 * Keeps the player's level and experience in static fields, which Awake seeds from the inspector's
 * ExpTable. Entry i of the table is the experience needed to go from level i+1 to i+2, so the top
 * level is the table length plus one. At that level experience is held at 0.
 */
using UnityEngine;

//!< プレイヤーレベルを管理する
public class PlayerLevel : MonoBehaviour {
	public int[] ExpTable;
	
	static int[] sExpTable;	//!< レベルアップの必要経験値のテーブル
	
	static int	sLevel = 1;//!< レベル
	static int	sExp;//!< 経験値
	
	static public int Set( int iLevel ){
		// Needs sExpTable to be set, which Awake does. The level is clamped to 1 through Length+1.
		sLevel = Mathf.Clamp( iLevel, 1, sExpTable.Length + 1 );
		return Get();
	}
	
	static public int Get(){
		return sLevel;
	}
	
	/// <summary>
	/// Returns the change after clamping. For example, at level 9 with a top level of 10, Add(3)
	/// returns 1.
	/// </summary>
	static public int Add( int iLevel ){
		int lPreLevel = Get();
		Set( lPreLevel + iLevel );
		return Get() - lPreLevel;
	}
	
	static public void SetExp( int iExp ){
		sExp = iExp;
		// Adding 0 applies any level-ups that the new value already covers.
		AddExp(0);
	}
	
	static public int GetExp(){
		return sExp;
	}
	
	/// <summary>
	/// Surplus carries over. With table {10,20}, level 1 and 5 exp, AddExp(30) gives 35. That
	/// becomes 25 at level 2, then 5 at level 3, which is the top level, so exp ends at 0. Each
	/// level gained notifies Information.
	/// </summary>
	static public void AddExp( int iExp ){
		if( ( sExpTable != null ) && sLevel > sExpTable.Length ){
			sExp = 0;
			return;
		}
		
		sExp += iExp;
		
		if( sExpTable != null ){
			while( sLevel <= sExpTable.Length ){
				int lLevelUpExp = GetLevelUpExp();
				if( sExp < lLevelUpExp ){
					break;
				}
				sExp -= lLevelUpExp;
				sLevel++;
				
				GameObject lRef = GameObject.FindWithTag("Information");
				if( lRef != null ){
					Information lInformation = lRef.GetComponent<Information>();
					lInformation.AddLevelUp();
				}
			}
			if( IsMaxLevel() ){
				sExp = 0;
			}
		}
	}
	
	static public bool IsMaxLevel(){
		return sExpTable == null ? true : sLevel > sExpTable.Length;
	}
	
	static public int GetLevelUpExp(){
		return IsMaxLevel() ? 0 : sExpTable[ sLevel - 1 ];
	}
	
	void Awake(){
		sExpTable = ExpTable;
		Set(sLevel);
		SetExp(sExp);
		this.enabled = false;
	}
	
	/// <summary>
	/// Writes the raw values without clamping or level-up processing; Awake later passes them
	/// through Set and SetExp.
	/// </summary>
	static public void Initialize( int iLevel, int iExp ){
		sLevel	= iLevel;
		sExp	= iExp;
	}
}
