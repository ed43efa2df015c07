using UnityEngine;

//-------------------------------------
// Abstract class
//-------------------------------------
public abstract class PlayerState : MonoBehaviour {
	//-------------------------------------
	// Private variable
	//-------------------------------------
	Player	mPlayer;
	
	//-------------------------------------
	// Protected method
	//-------------------------------------
	abstract protected void Initialize();	//!< 初期化
	/// <summary>
	/// Initialize runs in Awake before mPlayer is set, so it must not use GetPlayer. Preparate runs
	/// in Start, after Player has stored the previous state.
	/// </summary>
	abstract protected void Preparate( Player.EState iPreviousState );//!< 準備
	abstract protected void RunUpdate();	//!< 更新
	
	// Player を返す
	protected Player GetPlayer(){
		return mPlayer;
	}
	
	//!< プレイヤーの状態を変更
	protected void ChangeState( Player.EState iState ){
		mPlayer.SetNextState( iState );
	}
	
	//-------------------------------------
	// MonoBehaviour event
	//-------------------------------------
	void Awake(){
		mPlayer = null;
		
		Initialize();
	}
	
	// Use this for initialization
	void Start () {
		// The Player must be on the same GameObject as this state component.
		mPlayer = gameObject.GetComponent<Player>();
		
		Preparate( mPlayer.GetPreviousState() );
	}
	
	// Update is called once per frame
	void Update () {
		RunUpdate();
	}
}
