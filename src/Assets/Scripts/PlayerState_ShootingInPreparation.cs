/*
 * Plays the raise-to-shoot clips on both the body and the hand, then moves to SHOOTING once the
 * body clip ends. Unlimited fire uses an alternate body clip and sets the unlimited-position flag,
 * so ToWait later reverses that same clip.
 */
using UnityEngine;

public class PlayerState_ShootingInPreparation : PlayerState {
	//-------------------------------------
	// Private variables
	//-------------------------------------
	Animation	mHandAnimation;
	
	//-------------------------------------
	// PlayerState - method
	//-------------------------------------
	override protected void Initialize(){
		mHandAnimation = null;
	}
	
	override protected void Preparate( Player.EState iPreviousState ){
		mHandAnimation = GameObject.Find("HandAnimation").animation;
		
		string lPlayerClipName = "WaitToShoot";
		string lHandClipName = "WaitToShoot_Hand";
		
		if( GetPlayer().IsUnlimited() ){
			lPlayerClipName = "WaitToShoot_Unlimited";
			GetPlayer().SetUnlimitedPosition( true );
		}

		// Forward speed is set in every case. The clip restarts from 0 only if it is not already
		// playing, so a lowering still in progress turns around from its current time.
		foreach( AnimationState lAnimationState in animation ){
			if( lAnimationState.name == lPlayerClipName ){
				lAnimationState.speed = 1.0f;
				if( animation.IsPlaying( lAnimationState.name ) == false ){
					lAnimationState.time = 0.0f;
					animation.Play( lAnimationState.name );
				}
				break;
			}
		}
		
		foreach( AnimationState lAnimationState in mHandAnimation ){
			if( lAnimationState.name == lHandClipName ){
				lAnimationState.speed = 1.0f;
				if( mHandAnimation.IsPlaying( lAnimationState.name ) == false ){
					lAnimationState.time = 0.0f;
					mHandAnimation.Play( lAnimationState.name );
				}
				break;
			}
		}
	}
	
	override protected void RunUpdate(){
		// Only the body animation is waited on; the hand clip is not checked.
		if( animation.isPlaying ){
			return;
		}
		ChangeState( Player.EState.SHOOTING );
	}
}
