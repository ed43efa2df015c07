/*
 * Shows a display copy of the current bullet prefab under this object each time an OnUpdate
 * message arrives; UpgradeMenu broadcasts one to its own hierarchy. An existing copy is kept when
 * its name matches the prefab's, and otherwise it is replaced.
 */
using UnityEngine;

public class UpgradeBulletGenerator : MonoBehaviour
{
    Transform mBullet;

    void Awake()
    {
        mBullet = null;
    }

    void OnUpdate()
    {
        Transform bullet = Upgrade.GetCurrentBullet().Object;
        if (mBullet != null)
        {
            if (mBullet.name == bullet.name)
                return;
            Destroy(mBullet.gameObject);
        }
        mBullet = (Transform)Instantiate(bullet, transform.position, transform.rotation);
        mBullet.parent = transform;
        mBullet.localScale = bullet.localScale;
        // Physics, the Bullet script and the first child collider are destroyed, so the copy is
        // only a visual.
        Destroy(mBullet.GetComponent<Rigidbody>());
        Destroy(mBullet.GetComponent<Bullet>());
        Destroy(mBullet.GetComponentInChildren<Collider>());
        // Every transform under this object is changed, including this object itself and the new
        // copy, not only the copy.
        Transform[] childTransform = GetComponentsInChildren<Transform>();
        for (int transformIndex = 0; transformIndex < childTransform.Length; ++transformIndex)
        {
            childTransform[transformIndex].gameObject.tag = gameObject.tag;
            childTransform[transformIndex].gameObject.layer = gameObject.layer;
        }
    }
}
