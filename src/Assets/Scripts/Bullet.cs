/*
 * Spawns the Explosion prefab, if set, at the first contact point of the bullet's first collision,
 * or at the bullet's position when there are none; mIsHit makes every later collision do nothing.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Transform FireSound;   //!< 発射音（Gun が銃口に生成する）
    public Transform Explosion;   //!< 最初に当たった場所に生成する爆発（バズーカ）

    private bool mIsHit;

    void Awake()
    {
        mIsHit = false;
    }

    void OnCollisionEnter( Collision iCollision )
    {
        if( mIsHit )
        {
            return;
        }
        mIsHit = true;

        if( Explosion != null )
        {
            Vector3 position = ( iCollision.contacts != null && iCollision.contacts.Length > 0 ) ? iCollision.contacts[0].point : transform.position;
            GameMain.CreateObject( Explosion, position, Quaternion.identity );
        }
    }
}
