/*
 * On entering the waiting state, sets the hand's raise clip to play in reverse; there is no
 * per-frame work.
 */
using UnityEngine;

public class PlayerState_Waiting : PlayerState {
	//-------------------------------------
	// PlayerState - method
	//-------------------------------------
	override protected void Initialize(){
		
	}
	
	override protected void Preparate( Player.EState iPreviousState ){
		Animation lHandAnimation = GameObject.Find("HandAnimation").animation;
		string lHandClipName = "WaitToShoot_Hand";
		
		foreach( AnimationState lAnimationState in lHandAnimation ){
			if( lAnimationState.name == lHandClipName ){
				lAnimationState.speed = -1.0f;
				// The clip is started only if not already playing, so a lowering still under way
				// keeps its current time.
				if( lHandAnimation.IsPlaying( lAnimationState.name ) == false ){
					lAnimationState.time = 0.0f;
					lHandAnimation.Play( lAnimationState.name );
				}
				break;
			}
		}
	}
	
	override protected void RunUpdate(){
		
	}
}
