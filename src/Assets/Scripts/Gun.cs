/*
 * Spawns a gun model under this object and fires rigidbody bullets from its muzzle. Start builds
 * the model, copies this object's tag and layer to every transform beneath it, and picks the
 * muzzle. Fire relies on that muzzle, so it must not run before Start. Each shot also spawns the
 * bullet's fire sound and a muzzle flash at the muzzle.
 */
using System;
using UnityEngine;

public class Gun : MonoBehaviour
{
    public Transform Model;
    public Transform Bullet;
    public Vector3   Offset;

    public float BulletSpeed;
    public float Shake;
    public float ReloadSpeed;

    public Transform MuzzleFlash;
    
    public AnimationClip FireReaction;

    private Transform mMuzzle;
	
	public virtual void Fire()
	{
        Vector3 direction = mMuzzle.rotation * Vector3.forward;
        // Turns the bullet so that its local up axis, not its forward axis, points along the shot.
        Quaternion dir_fit = Quaternion.FromToRotation(Vector3.up, direction);
        //Bullet に指定がなかったら現在のBulletの情報からオブジェクトを取ってくる
        var obj = Bullet != null ? Bullet : Upgrade.GetCurrentBullet().Object;
		var clone = GameMain.CreateObject(obj, mMuzzle.position, dir_fit);
        clone.rigidbody.velocity = (direction) * BulletSpeed;

        Transform rs = clone.GetComponent<Bullet>().FireSound;

        GameMain.CreateObject(rs, mMuzzle.position, Quaternion.identity);
        
        GameMain.CreateObject(MuzzleFlash, mMuzzle.position, mMuzzle.rotation);
	}

    /// <summary>
    /// Base guns fire once per call, so they never report a continuing shot.
    /// </summary>
    public virtual bool IsFiring()
    {
        return false;
    }

    protected Transform GetMuzzle()
    {
        return mMuzzle;
    }
	
	void Awake()
	{
        mMuzzle = null;
    }
    
    void Start()
    {
        var clone = (Transform)Instantiate( Model, Vector3.zero, Quaternion.identity );
        clone.parent = transform;
        clone.localPosition = Offset;
        clone.localRotation = Quaternion.identity;
        clone.localScale    = Model.localScale;

        {
            Transform[] childs = GetComponentsInChildren<Transform>();
            for( int i = 0; i < childs.Length; i ++ )
            {
                childs[i].gameObject.tag   = gameObject.tag;
                childs[i].gameObject.layer = gameObject.layer;
            }
        }
        
        // Only the model's direct children are searched; if none matches, the gun's own transform
        // serves as the muzzle.
        foreach( Transform child in clone )
        {
            if( child.name == "Muzzle" || child.name == "muzzle" )
            {
                mMuzzle = child;
                break;
            }
        }

        if( mMuzzle == null )
        {
            mMuzzle = transform;
        }
    }
}
