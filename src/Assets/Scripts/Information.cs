/*
 * Shows in-game popups. Score numbers appear at once, while prize, special and level-up popups are
 * queued and shown one at a time as children of this object. Update dequeues only when no popup is
 * alive, the game is not paused, in a quest or in snap shooting, and no PlayGuide object exists.
 * AddLevelUp also chains milestone rewards onto the queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class Information : MonoBehaviour
{
	public Transform GetPoint;
	public Transform GetPrize;
	public Transform GetSpecial;
	public Transform LevelUp;
	public Transform SpecialTime;
	
	/// <summary>
	/// Queue entry; mParamI carries the prize or special ID and is unused for level-ups.
	/// </summary>
	private struct SData
	{
		public int mType;
		public int mParamI;
	}

	private const int TYPE_GET_PRIZE   = 0;
	private const int TYPE_GET_SPECIAL = 1;
	private const int TYPE_LEVEL_UP    = 2;
	
	private Queue<SData> mDataQueue;

	private Camera mCamera;
	
	private Transform mCurrent;
	
	private QuestManager mQuestManager;
	
	private GameObject mPlayGuide;
	private GameObject mUpgrade;
	
	void Awake()
	{
		mDataQueue = new Queue<SData>();
		mCamera    = null;
		mCurrent   = null;
	}
	
	void Start()
	{
		mCamera        = GameObject.FindWithTag( "MainCamera" ).GetComponent<Camera>();
		mQuestManager  = GameObject.FindWithTag( "QuestManager" ).GetComponent<QuestManager>();
		mPlayGuide     = GameObject.Find( "PlayGuide" );
		mUpgrade       = GameObject.Find( "Upgrade" );
	}

	void Update()
	{
		// mCurrent compares equal to null once the popup object is destroyed, which frees the slot
		// for the next entry.
		if( mCurrent != null )
		{
			return;
		}
		
		if( mDataQueue.Count == 0 )
		{
			return;
		}
		
		if( GameState.Get( GameState.PAUSE ) )
		{
			return;
		}
		
		if( GameState.Get( GameState.QUEST ) )
		{
			return;
		}
		
		if( GameState.Get( GameState.SNAP_SHOOTING ) )
		{
			return;
		}

		if( mPlayGuide != null )
		{
			return;
		}

		SData data = mDataQueue.Dequeue();
    	switch( data.mType )
    	{
    	case TYPE_GET_PRIZE:
			mCurrent = CreateChild( GetPrize );
            {
                GetPrize prize = (GetPrize)mCurrent.GetComponent( "GetPrize" );
                prize.prizeID = data.mParamI;
				prize.SetTexture( Prizes.GetParameters( data.mParamI ).Texture );
            }
			break;

    	case TYPE_GET_SPECIAL:
    		mCurrent = CreateChild( GetSpecial );
            // The special bullet becomes current when its popup is shown, not when it was queued.
            SpecialBullet.SetCurrent( data.mParamI );
    		break;

    	case TYPE_LEVEL_UP:
    		mCurrent = CreateChild( LevelUp );
    		break;
    	}
	}

	public void AddPoint( Vector3 iPosition, int iPoint )
	{
		// Viewport using x = [0.0 .. 1.0], y = [0.0 .. 1.0] position
		Vector3 viewport = mCamera.WorldToViewportPoint( iPosition );
		// Adjust position
		viewport.x = Mathf.Clamp( viewport.x, 0.25f, 0.75f );
		// Keeps popups away from the screen edges; e.g. a hit off the left edge at x = -0.2
		// appears at x = 0.25.
		viewport.y = Mathf.Clamp( viewport.y, 0.30f, 0.70f );
		viewport.z = GetPoint.localPosition.z;
		// Create
		Transform textures = GameMain.CreateObject( GetPoint, viewport, Quaternion.identity );
		// Disp Point
		textures.GetComponentInChildren<NumberTextureUI>().SetNumber( iPoint );
		
		if( Upgrade.IsAvaliableToUpgrade() )
		{
			mUpgrade.animation.Play();
		}
	}

	public void AddPrize( int iPrizeID )
	{
		SData data = new SData();
		data.mType   = TYPE_GET_PRIZE;
		data.mParamI = iPrizeID;
		mDataQueue.Enqueue( data );
	}

	public void AddSpecial( int iSpecialID )
	{
		SData data = new SData();
		data.mType   = TYPE_GET_SPECIAL;
		data.mParamI = iSpecialID;
		mDataQueue.Enqueue( data );
	}

	public void AddLevelUp()
	{
		SData data = new SData();
		data.mType   = TYPE_LEVEL_UP;
		mDataQueue.Enqueue( data );
		
		// The level is checked after the level-up is queued, so a milestone special pops up after
		// the level-up popup; level 7 starts quest 0 directly instead.
		int level = PlayerLevel.Get();
		if ( level == 3 )
		{
			AddSpecial( 1 );
		}
		else if ( level == 5 )
		{
			AddSpecial( 2 );
		}
		else if ( level == 7 )
		{
			mQuestManager.SetQuest( 0 );
		}
	}
	
	public void StartSpecialTime()
	{
		CreateChild( SpecialTime );
	}
	
	public int GetQueueCount()
	{
		return mDataQueue.Count;
	}
	
	private Transform CreateChild( Transform iOriginal )
	{
		// The clone keeps the prefab's own world position rather than a position passed in.
		Transform clone = (Transform)Instantiate( iOriginal, iOriginal.position, Quaternion.identity );
		clone.parent = transform;
		return clone;
	}
}
