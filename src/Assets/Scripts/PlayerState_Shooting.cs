/*
 * On touch release, fires the gun and moves to AFTER_THE_FIRE. In normal mode the shot uses up a
 * special bullet, a shop special, or one cartridge bullet; the last case also notifies the quest
 * manager. Unlimited and snap shooting use up nothing.
 */
using UnityEngine;

public class PlayerState_Shooting : PlayerState {
	//-------------------------------------
	// PlayerState - method
	//-------------------------------------
	override protected void Initialize(){
		
	}
	
	override protected void Preparate( Player.EState iPreviousState ){
		// Enables tilt rotation and sliders for aiming without stopping them.
		GetPlayer().SetAcceleratorAndSliderEnable( true, false );
	}
	
	override protected void RunUpdate(){
		Common.CustomTouch lTouch;
		if( Common.GetTouch(out lTouch) && lTouch.phase == TouchPhase.Ended ){
			Gun lGun = GetComponentInChildren<Gun>();
			lGun.Fire();
			
			Player lPlayer = GetPlayer();
			if( lPlayer.IsUnlimited() == false && lPlayer.IsSnapShooting() == false ){
				if( lPlayer.IsSpecial() ){
					SpecialBullet.UseCurrent();
				}else if( lPlayer.IsShopSpecial() ){
					SpecialBullet.UseShopSpecial();
				}else{
					Cartridge.AddBulletCount( -1 );
					GameObject.FindWithTag("QuestManager").SendMessage("OnFire");
				}
				
				// If the gun has already finished firing, the controls are disabled and stopped
				// now.
				if( lGun.IsFiring() == false ){
					lPlayer.SetAcceleratorAndSliderEnable( false, true );
				}
			}
			
			ChangeState( Player.EState.AFTER_THE_FIRE );
		}
	}
}
