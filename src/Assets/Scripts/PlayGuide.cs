/*
 * Shows an on-screen guide animation that follows the player through a first shot. On first launch
 * it records in PlayerPrefs that the guide was read. On later launches Awake marks the tutorial as
 * read and destroys the object. Each frame Update maps the shared GameState flags and GameMain
 * queries to a state number, and plays that state's clip only when the number changes. After a
 * shot has been taken it plays a final one-shot clip and destroys itself once that clip ends.
 */
using UnityEngine;

public class PlayGuide : MonoBehaviour {
	//-------------------------------------
	// Private variable
	//-------------------------------------
	private bool	mTutorialTopRead;
	private bool mOneTimePlayed;
	
	private GameMain	mGameMain;
	private int			mState;
	
	private GameObject mCameraUp;
	
	private Information mInformation;
	
	void Awake(){
		mGameMain = null;
		mState = 0;
		
		// A stored 0 means the guide has never been shown, so this run shows it and saves 1 for
		// next time.
		int lIsRead		= PlayerPrefs.GetInt( "isReadGuide", 0 );
		if( lIsRead == 0 ){
			PlayerPrefs.SetInt( "isReadGuide", 1 );
		}else{
			// Destroy is deferred to the end of the frame, so the lookups below still run after
			// this.
			OnButtonPress( "Tutorial1" );
			Destroy( gameObject );
		}
		
		GameObject lObj = GameObject.Find("Information");
		mInformation = (Information)lObj.GetComponent("Information");
		
		mCameraUp = GameObject.Find("CameraRender_Up");
	}
	
	//-------------------------------------
	// MonoBehaviour Lifecycle
	//-------------------------------------
	// Use this for initialization
	void Start () {	
		mGameMain = GameObject.FindWithTag("GameMain").GetComponent<GameMain>();
		
		GameObject lRef = GameObject.Find("ChargeBullets");
		// Stays hidden until OnButtonPress("Tutorial1") enables it.
		lRef.guiTexture.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// If no branch below matches, the state stays 0 and the default "PlayGuide_Stop" clip
		// plays.
		int lState = 0;
		
		// State 6 is terminal: the post-bullet clip runs once, and the object is removed when it
		// stops.
		if( mState == 6 ){
			if( animation.isPlaying==false ){
				Destroy( gameObject );
			}
			return;
		}
		
		// Checks run in priority order. The unread tutorial comes first. Next comes the end of a
		// played shot, then pause-like screens, then active shooting, and last readiness to shoot
		// or to charge bullets.
		if( mTutorialTopRead==false ){
			lState = 5;
		}else if( GameState.Get(GameState.SHOOTING)==false && mOneTimePlayed==true ){
			lState = 6;
		}else if( mOneTimePlayed==true && mGameMain.IsToShooting() ){
			// After a shot, finishing waits until the information queue is empty and the upper
			// camera texture is hidden; until then the current state is kept.
			if( mInformation.GetQueueCount()==0 && mCameraUp.guiTexture.enabled == false ){
				lState = 6;
			}else{
				return;
			}
		}else if( GameState.Get(GameState.PAUSE) || GameState.Get(GameState.SETTELEMENT) || GameState.Get(GameState.ADJUST_SCREEN) ){
			lState = 4;
		}else if( GameState.Get(GameState.SHOOTING) ){
			lState = 3;
		}else if( mGameMain.IsToShooting() ){
			lState = 2;
			mTutorialTopRead = true;
		}else if( mGameMain.IsChargeableBullets() ){
			lState = 1;
			mTutorialTopRead = true;
		}else{
			
		}
		
		// Clips are only started on a change, so a running clip is not restarted every frame.
		if( mState == lState ){
			return;
		}
		mState = lState;
		
		// State 4 (pause, settlement or adjust screen) has no case of its own and falls to the
		// default stop clip, as 0 does.
		switch( mState ){
		case 1:
			gameObject.animation.Play("PlayGuide_Coin");
			break;
			
		case 2:
			gameObject.animation.Play("PlayGuide_Waiting");
			break;
			
		case 3:
			gameObject.animation.Play("PlayGuide_Shooting");
			mOneTimePlayed = true;
			break;
			
		case 5:
			gameObject.animation.Play("PlayGuide_Tutorial");
			break;
			
		case 6:
			// WrapMode.Once lets animation.isPlaying become false, which the state-6 check at the
			// top of Update needs before it destroys the object.
			animation.wrapMode = WrapMode.Once;
			animation.Play("PlayGuide_PostBullet");
			mOneTimePlayed = true;
			break;
				
		default:
			gameObject.animation.Play("PlayGuide_Stop");
			break;
		}
	}
	
	/// <summary>
	/// Reacts only to "Tutorial1", and only the first time, by revealing the ChargeBullets texture.
	/// </summary>
	void OnButtonPress( string iName ){
		if( iName == "Tutorial1" ){
			if( mTutorialTopRead == false ){
				GameObject lRef = GameObject.Find("ChargeBullets");
				lRef.guiTexture.enabled = true;
				mTutorialTopRead = true;
			}
		}
	}
}
