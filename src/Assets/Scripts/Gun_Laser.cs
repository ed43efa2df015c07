/*
 * Fires a laser that stays attached to the muzzle and times its lifetime in Update. After
 * FiringSeconds it tells the beam's Bullet_Laser to finish, and IsFiring stays true until then.
 */
using UnityEngine;

public class Gun_Laser : Gun
{
    public Transform Laser;
    public float FiringSeconds;

    private GameObject mLaser;
    private float mElapsedSeconds;
    
	public override void Fire()
	{
		var clone = (Transform)Instantiate( Laser, Vector3.zero, Quaternion.identity );
        clone.parent             = GetMuzzle();
        clone.localPosition      = Vector3.zero;
        clone.localRotation      = Quaternion.identity;
        mLaser = clone.gameObject;
        mElapsedSeconds = 0;
	}

    public override bool IsFiring()
    {
        return mLaser != null;
    }

    void Awake()
    {
        mLaser = null;
        mElapsedSeconds = 0;
    }
    
    void Update()
    {
        if( mLaser == null )
        {
            return;
        }
        
        mElapsedSeconds += Time.deltaTime;
    
        if( mElapsedSeconds >= FiringSeconds )
        {
            mLaser.GetComponent<Bullet_Laser>().Finish();
            // Dropping the reference makes IsFiring false and stops further timing.
            mLaser = null;
        }
    }
}
