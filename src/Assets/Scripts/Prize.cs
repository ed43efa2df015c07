/*
 * Represents one prize. Awake loads its model and physics material from Resources using parts of
 * the GameObject name, and Setup rolls its rewards from the Prizes parameters. On the first
 * contact with an object tagged Ground it grants rewards unless drops are disabled, then plays an
 * effect and a sound and marks itself dropped. From then on, Update removes or releases it after
 * three seconds, or at once while snap shooting plays.
 */
using UnityEngine;

public class Prize : MonoBehaviour {
	private const float DROP_DESTROY_SECONDS = 3.0f;
	
	public Transform		Model;				//!< モデル
	public PhysicMaterial	ModelPhysicMaterial;//!< モデルの物理物性
	
	int mGeneratorID;
	int mID;
	int mPoint;
	int mExp;
	int mBulletCount;
	int mSpecialID;
	
	bool mIsSpecialZone;
	
	bool mIsDrop;
	bool mDropDisable;
	float mDropSeconds;
	
	public void Setup( int iGeneratorID, int iPrizeID, bool iIsSpecialZone ){
		PrizeParameters lParameter = Prizes.GetParameters( iPrizeID );
 		mGeneratorID	= iGeneratorID;
		mID				= iPrizeID;
		mPoint			= lParameter.Point;
		mExp			= lParameter.Exp;
		// The integer Random.Range excludes its maximum, so a range of 2..5 yields 2, 3 or 4.
		mBulletCount	= Random.Range( lParameter.BulletMin, lParameter.BulletMax );
		
		// The special chance is SpecialRate out of the range, and the range widens with level.
		// With SpecialRate 10, levels up to 20 hit on 10 of 99 values (0..98). Levels 21 to 60 hit
		// on 10 of 199, and levels above 60 on 10 of 299.
		int lRange = 99;
		if(PlayerLevel.Get() > 60){
			lRange = 299;
		} else if(PlayerLevel.Get() > 20){
			lRange = 199;
		}
		int lResult = Random.Range(0, lRange);
		mSpecialID = ( lResult < lParameter.SpecialRate ) ? SpecialBullet.DrawTypeID() : 0;

		mIsSpecialZone = iIsSpecialZone;
	}
	
	public int GetID(){
		return mID;
	}
	
	public int GetGeneratorID(){
		return mGeneratorID;
	}
	
	public bool IsDrop(){
		return mIsDrop;
	}
	
	public void SetDropDisable( bool sw ){
		mDropDisable = sw;
	}
	
	/// <summary>
	/// Clears the dropped state and rerolls rewards for the same generator and prize ID.
	/// </summary>
	public void Recycle(){
		mIsDrop = false;
		mDropSeconds = 0.0f;
		
		Setup( mGeneratorID, mID, mIsSpecialZone );
	}

	void Awake(){		
		mGeneratorID	= 0;
		mID				= 0;
		mPoint			= 0;
		mExp			= 0;
		mBulletCount	= 0;
		mSpecialID		= 0;
		mIsSpecialZone	= false;
		
		mIsDrop			= false;
		mDropDisable	= false;
		mDropSeconds	= 0.0f;
		
		// The name needs at least three '_'-separated parts. For example, "Prize_3_7(Clone)"
		// builds "EXP/EXP_PRE3/EXP_PRE3_7(Clone)/scenes/EXP_PRE3_7(Clone)", and the Replace below
		// turns it into "EXP/EXP_PRE3/EXP_PRE3_7/scenes/EXP_PRE3_7".
		string[] lSplitName = gameObject.name.Split('_');
		string lPath = "EXP/EXP_PRE" + lSplitName[1] + "/EXP_PRE" + lSplitName[1] + "_" + lSplitName[2] + "/scenes/EXP_PRE" + lSplitName[1] + '_' + lSplitName[2];
		lPath = lPath.Replace("(Clone)", string.Empty);
		GameObject lPrizeModel = (GameObject)Resources.Load( lPath );
		Model = lPrizeModel.transform;
		
		// The physics material is looked up under the full object name with "(Clone)" removed.
		lPath = gameObject.name.Replace("(Clone)", string.Empty);
		ModelPhysicMaterial = (PhysicMaterial)Resources.Load( "PrizePhysics/" + lPath );
		
		Transform lModelObj = (Transform)Instantiate( Model, Vector3.zero, Quaternion.identity );
		lModelObj.parent = transform;
		lModelObj.localPosition = Vector3.zero;
		// The model's own rotation is kept and turned 180° about Y.
		lModelObj.localRotation	= Model.localRotation * Quaternion.Euler ( 0f, 180f, 0f );
		lModelObj.localScale	= Model.localScale;
		
		// Children, including the new model, take the root's tag and layer, so a hit on any part
		// is treated like a hit on the prize.
		Transform[] lChildren = GetComponentsInChildren<Transform>();
		for( int i = 0; i < lChildren.Length; i++ ){
			lChildren[i].gameObject.tag		= gameObject.tag;
			lChildren[i].gameObject.layer	= gameObject.layer;
		}
		
		Collider[] lColliders = GetComponentsInChildren<Collider>();
		for( int i = 0; i < lColliders.Length; i++ ){
			lColliders[i].material = ModelPhysicMaterial;
		}
		
		// Every mesh collider found, including those from the loaded model, is made convex.
		MeshCollider[] lMeshColliders = GetComponentsInChildren<MeshCollider>();
		for( int i = 0; i < lMeshColliders.Length; i++ ){
			lMeshColliders[i].convex = true;
		}
	}
	
	/// <summary>
	/// Before the drop this does nothing.
	/// </summary>
	void Update () {
		if( mIsDrop ){
			GameObject lObject = GameObject.FindWithTag("SnapShootingManager");
			SnapShootingManager lSnapManager = null;
			bool lIsSnapManagerPlay = false;
			if (lObject) {
				lSnapManager = lObject.GetComponent<SnapShootingManager> ();
				if (lSnapManager && lSnapManager.IsPlaying()) {
					lIsSnapManagerPlay = true;
				}
			}
			
			mDropSeconds += Time.deltaTime;
			
			// In a special zone the object is kept. Because mIsDrop stays set, the notifications
			// below repeat every frame until Recycle clears it.
			if( mDropSeconds >= DROP_DESTROY_SECONDS || lIsSnapManagerPlay ){
				if( mIsSpecialZone == false ){
					Destroy( gameObject );
				}
				
				// Goes to this object and its parents, such as a generator.
				SendMessageUpwards("OnDestroyPrize");
				
				GameObject lObj = GameObject.FindWithTag("PrizeCamera");
				if( lObj != null ){
					lObj.SendMessage("Release", transform );
				}
			}
		}
	}
	
	/// <summary>
	/// Only the first Ground contact counts, because mIsDrop is set at the end and blocks repeats.
	/// </summary>
	void OnCollisionEnter( Collision iCollision ){
		Information lInformation = null;
		
		GameObject lCollisionGameObject = iCollision.gameObject;
		if( lCollisionGameObject == null ){ return; }
		if( lCollisionGameObject.tag != "Ground" ){ return; }
		if( mIsDrop ){ return; }
		
		// With drops disabled, rewards are skipped but the effect and sound still play.
		if( mDropDisable == false ){
			lInformation = GameObject.FindWithTag("Information").GetComponent<Information>();
			// The point popup appears at the first contact point.
			lInformation.AddPoint( iCollision.contacts[0].point, mPoint );
			lInformation.AddPrize( mID );
			Prizes.AddCount( mID, 1 );
			Cartridge.AddBulletCount( mBulletCount );
			
			GamePoint.Add( mPoint );
			PlayerLevel.AddExp( mExp );
			GameObject.FindWithTag("QuestManager").SendMessage("OnDropPrize");
		}
		
		GameObject lObject = null;
		GameMain.CreateObject( Prizes.GetDropEffect(), transform.position, Quaternion.identity );

		Sounds.Play(Sounds.SE_DROP_PRIZE);	//！< 音を鳴らす
		
		if( mDropDisable == false ){
			if( mSpecialID != 0 ){
				lInformation.AddSpecial(mSpecialID);
			}
		
			lObject = GameObject.FindWithTag( "SpecialZone" );
			if( lObject != null ){
				lObject.GetComponent<SpecialZone>().StartZone( false );
			}
		}
		
		// Clears the generator's record of this prize, so it is treated as empty.
		GameManager.SetGeneratorPrizeID( mGeneratorID, 0 );
		
		mIsDrop = true;
	}
}
