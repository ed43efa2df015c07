/*
 * Drives the player character as a state machine whose behaviour lives in PlayerState components
 * that are added and removed at run time. Callers request a change with SetNextState. Update
 * applies it on the next frame: it destroys the current component, records the previous state and
 * adds the type listed in STATE_TYPES. Shooting can start normally, through unlimited mode or
 * through snap shooting, and each entry sets the shared GameState SHOOTING flag. RenewGun reads
 * the special and shop-special flags to replace the gun model under the HandAnimation object.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	/// <summary>
	/// Values are used as indexes into STATE_TYPES, so the order must match that array; NONE maps
	/// to null and creates no component.
	/// </summary>
	public enum EState {
		NONE,
		WAITING,				//!< 待機
		SHOOTING_IN_PREPARATION,//!< 射撃準備
		SHOOTING,				//!< 射撃
		AFTER_THE_FIRE,			//!< 射撃後の動き
		TO_WAIT,				//!< 待機に戻るタイミング
		
		MAX,
	}
	
	//-------------------------------------
	// PlayerState component type
	//-------------------------------------
	static System.Type[] STATE_TYPES = {
		null,
		typeof( PlayerState_Waiting ),
		typeof( PlayerState_ShootingInPreparation ),
		typeof( PlayerState_Shooting ),
		typeof( PlayerState_AfterTheFire ),
		typeof( PlayerState_ToWait ),
	};
	
	//-------------------------------------
	// Private variable
	//-------------------------------------
	bool			mIsUnlimited;		//!< 無制限撃ちフラグ
	bool			mIsUnlimitedPosition;//!< 無制限撃ち開始位置フラグ
	bool			mIsSnapShooting;	//!< スナップ撃ちフラグ
	bool			mIsSpecial;			//!< 特殊音撃ち
	bool			mIsShopSpecial;		//!< 期間限定特殊音撃ち
	
	EState			mState;
	EState			mPreviousState;
	/// <summary>
	/// NONE here means no transition is pending.
	/// </summary>
	EState			mNextState;
	PlayerState		mPlayerState;
	
	Swing			mSpineSwing;
	ObjectSlider	mHandSlider;
	AcceleratorRotation[]	mAcceleratorRotations;
	ObjectSlider[]			mObjectSliders;
	
	public bool	IsSpecial() { return mIsSpecial; }
	public bool	IsShopSpecial() { return mIsShopSpecial; }
	
	/// <summary>
	/// Special mode can only be entered from WAITING while nothing is paused, shooting, settling or
	/// adjusting. A current special bullet must exist, and neither special mode may already be on.
	/// The gun is then rebuilt.
	/// </summary>
	public void	SetSpecial() {
		if( GameState.Get(GameState.PAUSE) ){ return; }
		if( GameState.Get(GameState.SHOOTING) ){ return; }
		if( GameState.Get(GameState.SETTELEMENT) ){ return; }
		if( GameState.Get(GameState.ADJUST_SCREEN) ){ return; }
		if( mState != EState.WAITING ){ return; }
		if( SpecialBullet.GetCurrent() == null ){ return; }
		if( mIsSpecial ){ return; }
		if( mIsShopSpecial ){ return; }
		
		mIsSpecial = true;
		
		RenewGun();
	}
	
	/// <summary>
	/// Same gate as SetSpecial, except that it requires a shop special to be available.
	/// </summary>
	public void	SetShopSpecial() {
		if( GameState.Get(GameState.PAUSE) ){ return; }
		if( GameState.Get(GameState.SHOOTING) ){ return; }
		if( GameState.Get(GameState.ADJUST_SCREEN) ){ return; }
		if( GameState.Get(GameState.SETTELEMENT) ){ return; }
		if( mState != EState.WAITING ){ return; }
		if( SpecialBullet.IsShopSpecial() == false ){ return; }
		if( mIsSpecial ){ return; }
		if( mIsShopSpecial ){ return; }
		
		mIsShopSpecial = true;
		
		RenewGun();
	}
	
	/// <summary>
	/// Returns early when neither mode is set, to avoid rebuilding the gun needlessly.
	/// </summary>
	public void	ResetSpecial() {
		if( mIsSpecial == false && mIsShopSpecial == false ){ return; }
		
		mIsSpecial = false;
		mIsShopSpecial = false;
		
		RenewGun();
	}
	
	/// <summary>
	/// Turning unlimited fire on starts shooting preparation. Turning it off returns to waiting,
	/// except during AFTER_THE_FIRE, where that state itself chooses TO_WAIT once its reaction clip
	/// ends.
	/// </summary>
	public void SetUnlimited( bool iEnable ){
		if( mIsUnlimited == iEnable ){
			return;
		}
		
		mIsUnlimited = iEnable;
		if( mIsUnlimited ){
			GameState.Set( GameState.SHOOTING, true );
			SetNextState( EState.SHOOTING_IN_PREPARATION );
		}else{
			if( GetState() != EState.AFTER_THE_FIRE ){
				SetNextState( EState.TO_WAIT );
			}
		}
	}
	
	/// <summary>
	/// Mirrors SetUnlimited for snap shooting.
	/// </summary>
	public void SetSnapShooting( bool sw ){
		if( mIsSnapShooting == sw ){
			return;
		}
		
		mIsSnapShooting = sw;
		
		if( mIsSnapShooting ){
			GameState.Set( GameState.SHOOTING, true );
			SetNextState( EState.SHOOTING_IN_PREPARATION );
		}else{
			if( GetState() != EState.AFTER_THE_FIRE ){
				SetNextState( EState.TO_WAIT );
			}
		}
	}
	
	public bool IsSnapShooting(){
		return mIsSnapShooting;
	}
	
	public bool IsUnlimited() { return mIsUnlimited; }
	
	public bool IsUnlimitedPosition() { return mIsUnlimitedPosition; }
	public void SetUnlimitedPosition( bool iIs ) { mIsUnlimitedPosition = iIs; }
	
	/// <summary>
	/// A special mode counts as ammunition: with 0 cartridge bullets but mIsSpecial set, this still
	/// returns true.
	/// </summary>
	public bool	IsToShooting(){
		if( GameState.Get(GameState.PAUSE) ){ return false; }
		if( GameState.Get(GameState.SHOOTING) ){ return false; }
		if( GameState.Get(GameState.SETTELEMENT) ){ return false; }
		if( GameState.Get(GameState.ADJUST_SCREEN) ){ return false; }
		if( mState != EState.WAITING ){ return false; }
		if( Cartridge.GetBulletCount() == 0 && mIsSpecial == false && mIsShopSpecial == false){ return false; }
		return true;
	}
	
	/// <summary>
	/// Uses the same gate as IsToShooting but without the bullet-count check.
	/// </summary>
	public bool	IsToSnapShooting(bool bullet = true){
		if( GameState.Get(GameState.PAUSE) ){ return false; }
		if( GameState.Get(GameState.SHOOTING) ){ return false; }
		if( GameState.Get(GameState.SETTELEMENT) ){ return false; }
		if( GameState.Get(GameState.ADJUST_SCREEN) ){ return false; }
		if( mState != EState.WAITING ){ return false; }
		return true;
	}
	
	public void ToShooting( )
	{
		// With snap shooting already on, the IsToShooting gate is bypassed.
		if( !IsSnapShooting() && !IsToShooting() ){ return; }
		GameState.Set( GameState.SHOOTING, true );
		SetNextState( EState.SHOOTING_IN_PREPARATION );
	}
	
	public EState GetState(){
		return mState;
	}
	
	public EState GetPreviousState(){
		return mPreviousState;
	}
	
	public void SetNextState( EState iState ){
		mNextState = iState;
	}
	
	/// <summary>
	/// Both arrays are filled in Start, so this must not be called before Start has run. When
	/// iIsStop is true, each item's Stop is also called.
	/// </summary>
	public void SetAcceleratorAndSliderEnable( bool iEnable, bool iIsStop ){
		for( int i = 0; i < mAcceleratorRotations.Length; i++ ){
			mAcceleratorRotations[i].Enable = iEnable;
			if( iIsStop ){
				mAcceleratorRotations[i].Stop();
			}
		}
		
		for( int i = 0; i < mObjectSliders.Length; i++ ){
			mObjectSliders[i].Enable = iEnable;
			if( iIsStop ){
				mObjectSliders[i].Stop();
			}
		}
	}
	
	public void SetAcceleratorAndSliderReset(){
		for( int i = 0; i < mAcceleratorRotations.Length; i++ ){
			mAcceleratorRotations[i].Reset();
		}
		
		for( int i = 0; i < mObjectSliders.Length; i++ ){
			mObjectSliders[i].Reset();
		}
	}
	
	//-------------------------------------
	// GameObject-Message
	//-------------------------------------
	//!< アップグレードした時のメッセージ
	void OnUpgrade(){
		RenewGun();
	}
	
	//-------------------------------------
	// Private method
	//-------------------------------------
	//!< アップグレードによる銃の更新
	void RenewGun(){
		Transform lGunObj = null;
		if( mIsSpecial ){
			SpecialBullet.SType lSpecialBulletType = SpecialBullet.GetCurrent();
			if( lSpecialBulletType != null ){
				lGunObj = lSpecialBulletType.Gun;
			}else{
				mIsSpecial = false;
			}
		}
		
		if( lGunObj == null && mIsShopSpecial ){
			if( SpecialBullet.IsShopSpecial() ){
				lGunObj = SpecialBullet.GetShopSpecial().Gun;
			}else{
				mIsShopSpecial = false;
			}
		}else{
			// Clearing the shop flag whenever a special gun was chosen keeps the two special modes
			// exclusive.
			mIsShopSpecial = false;
		}
		
		if( lGunObj == null ){
			lGunObj = Upgrade.GetCurrentGun().Object;
		}
		
		Transform parent = GameObject.Find("HandAnimation").transform;
		Gun lBackupGun = parent.GetComponentInChildren<Gun>();
		if( lBackupGun != null ){
			Destroy( lBackupGun.gameObject );
		}
		
		lGunObj = (Transform)Instantiate( lGunObj, parent.position, parent.rotation );
		lGunObj.parent = parent;
	}
	
	//-------------------------------------
	// PlayerState-component control
	//-------------------------------------
	PlayerState CreateStateComponent( EState iState ){
		// For example, EState.SHOOTING (3) selects PlayerState_Shooting.
		System.Type lStateType = STATE_TYPES[ (int)iState ];
		if( lStateType == null ){
			return null;
		}
		// AddComponent runs the state's Awake (and so Initialize) immediately. Its Start, which
		// calls Preparate with GetPreviousState, runs later.
		return (PlayerState)gameObject.AddComponent( lStateType );
	}
	
	void DeleteStateComponent( PlayerState iPlayerState ){
		Destroy( iPlayerState );
	}
	
	//-------------------------------------
	// MonoBehaviour Lifecycle
	//-------------------------------------
	void Awake(){
		mIsUnlimited		= false;
		mIsSnapShooting		= false;
		mIsSpecial			= false;
		mIsShopSpecial		= false;
		mState				= EState.NONE;
		mPreviousState		= EState.NONE;
		mNextState			= EState.NONE;
		mPlayerState		= null;
		
		mSpineSwing			= null;
		mHandSlider			= null;
		mAcceleratorRotations	= null;
		mObjectSliders			= null;
	}
	
	// Use this for initialization
	void Start () {
		// Children are matched by name; if several share a name, the last one found wins.
		Transform[] lChildren = GetComponentsInChildren<Transform>();
		for( int i = 0; i < lChildren.Length; i++ ){
			if( lChildren[i].name == "Spine" ){
				mSpineSwing = lChildren[i].GetComponent<Swing>();
			}
			
			if( lChildren[i].name == "Hand" ){
				mHandSlider = lChildren[i].GetComponent<ObjectSlider>();
			}
		}
		
		mAcceleratorRotations	= GetComponentsInChildren<AcceleratorRotation>();
		mObjectSliders			= GetComponentsInChildren<ObjectSlider>();
		
		// WAITING takes effect on the first Update, not here.
		SetNextState( EState.WAITING );
		
		RenewGun();
	}
	
	// Update is called once per frame
	void Update () {
		
		// The spine sways only while shooting.
		mSpineSwing.SetEnable( mState == EState.SHOOTING );
		Gun lGun = GetComponentInChildren<Gun>();
		// Shake scales with the hand slider rate. A rate of 1 gives 1.0 × Gun.Shake, and a rate of
		// 0 gives a third of it. Without a gun it is 0.
		float lShake = (lGun == null) ? 0f : (0.5f + mHandSlider.GetRate()) / 1.5f * lGun.Shake;
		mSpineSwing.SetRate( lShake );
		
		// The old state is removed before the new one is added, so only one state component exists
		// after the switch.
		if( mNextState != EState.NONE ){
			if( mPlayerState != null ){
				DeleteStateComponent( mPlayerState );
				mPlayerState = null;
			}
			
			mPreviousState = mState;
			mState = mNextState;
			mNextState = EState.NONE;
			mPlayerState = CreateStateComponent( mState );
		}
	}
}
