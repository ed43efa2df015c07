/*
 * Lowers the gun back to the waiting pose. It clears the SHOOTING flag, stops the tilt controls,
 * plays the raise clips in reverse and resets the controls. WAITING follows once the body
 * animation ends.
 */
using UnityEngine;

public class PlayerState_ToWait : PlayerState {
	//-------------------------------------
	// PlayerState - method
	//-------------------------------------
	override protected void Initialize(){
		
	}
	
	override protected void Preparate( Player.EState iPreviousState ){
		GameState.Set( GameState.SHOOTING, false );
		Player lPlayer = GetPlayer();
		lPlayer.SetAcceleratorAndSliderEnable( false, true );
		
		Animation lHandAnimation = GameObject.Find("HandAnimation").animation;
		
		string lPlayerClipName = "WaitToShoot";
		string lHandClipName = "WaitToShoot_Hand";
		
		// Consumes the flag set during preparation, so the clip reversed here matches the one that
		// was raised.
		if( GetPlayer().IsUnlimitedPosition() ){
			lPlayerClipName = "WaitToShoot_Unlimited";
			GetPlayer().SetUnlimitedPosition( false );
		}
		
		foreach( AnimationState lAnimationState in animation ){
			if( lAnimationState.name == lPlayerClipName ){
				// Speed -1 plays backward. A fresh start begins at the clip's end; a clip already
				// playing reverses from its current time.
				lAnimationState.speed = -1.0f;
				if( animation.IsPlaying( lAnimationState.name ) == false ){
					lAnimationState.time = lAnimationState.length;
					animation.Play( lAnimationState.name );
				}
				break;
			}
		}
		
		foreach( AnimationState lAnimationState in lHandAnimation ){
			if( lAnimationState.name == lHandClipName ){
				lAnimationState.speed = -1.0f;
				if( lHandAnimation.IsPlaying( lAnimationState.name ) == false  ){
					lAnimationState.time = lAnimationState.length;
					lHandAnimation.Play( lAnimationState.name );
				}
				break;
			}
		}
		
		// Runs after the stop above, so controls return to their starting pose.
		lPlayer.SetAcceleratorAndSliderReset();
	}
	
	override protected void RunUpdate(){
		if( animation.isPlaying ){
			return;
		}

		ChangeState( Player.EState.WAITING );
	}
}
