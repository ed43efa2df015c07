/*
 * After a shot, waits until the gun stops firing, then plays the gun's FireReaction clip on the
 * hand object. When that clip ends, unlimited fire goes straight back to SHOOTING. Otherwise
 * special modes are cleared and the player moves to TO_WAIT. mIsFireReaction splits the work into
 * a start phase and a wait phase.
 */
using UnityEngine;

public class PlayerState_AfterTheFire : PlayerState {
	//-------------------------------------
	// Private variables
	//-------------------------------------
	bool		mIsFireReaction;
	Animation	mHandAnimation;
	
	//-------------------------------------
	// PlayerState - method
	//-------------------------------------
	override protected void Initialize(){
		mIsFireReaction	= false;
		mHandAnimation	= null;
	}
	
	override protected void Preparate( Player.EState iPreviousState ){
		
	}
	
	override protected void RunUpdate(){
		// Expects a Gun under the player; the state waits for as long as the gun reports firing.
		Gun lGun = GetComponentInChildren<Gun>();
		if( lGun.IsFiring() ){
			return;
		}
		
		if( mIsFireReaction == false ){
			Player lPlayer = GetPlayer();
			if( lPlayer.IsUnlimited() == false ){
				// Outside unlimited fire, tilt controls are disabled but not stopped.
				lPlayer.SetAcceleratorAndSliderEnable( false, false );
			}
			
			mHandAnimation = GameObject.Find("HandAnimation").animation;
			mHandAnimation.Play( lGun.FireReaction.name );
			
			foreach( AnimationState lAnimationState in mHandAnimation ){
				if( lAnimationState.name == lGun.FireReaction.name ){
					// Unlimited fire plays the reaction at the gun's ReloadSpeed; otherwise it
					// plays at normal speed.
					lAnimationState.speed = (GetPlayer().IsUnlimited()) ? lGun.ReloadSpeed : 1.0f;
					break;
				}
			}
			
			mIsFireReaction = true;
			
		}else{
			if( mHandAnimation.isPlaying ){
				return;
			}
			
			Player lPlayer = GetPlayer();
			if( lPlayer.IsUnlimited() ){
				ChangeState( Player.EState.SHOOTING );
			}else{
				// Special mode lasts for one shot, so it is cleared before lowering the gun.
				lPlayer.ResetSpecial();
				ChangeState( Player.EState.TO_WAIT );
			}
		}
	}
}
