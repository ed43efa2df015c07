/*
 * Keeps a copy of the current gun prefab parented here, rebuilding it on each OnUpdate message
 * when the names differ. All transforms under this object get its tag and layer, and unlike the
 * bullet copy, the gun copy keeps all its components.
 */
using UnityEngine;

public class UpgradeGunGenerator : MonoBehaviour
{
    Transform mGun;

    void Awake()
    {
        mGun = null;
    }

    void OnUpdate()
    {
        Transform gun = Upgrade.GetCurrentGun().Object;
        if (mGun != null)
        {
            if (mGun.name == gun.name)
                return;
            Destroy(mGun.gameObject);
        }
        mGun = (Transform)Instantiate(gun, transform.position, transform.rotation);
        mGun.parent = transform;
        // Setting the parent preserves world scale, so the prefab's local scale is restored
        // afterwards.
        mGun.localScale = gun.localScale;
        Transform[] childTransform = GetComponentsInChildren<Transform>();
        for (int transformIndex = 0; transformIndex < childTransform.Length; ++transformIndex)
        {
            childTransform[transformIndex].gameObject.tag = gameObject.tag;
            childTransform[transformIndex].gameObject.layer = gameObject.layer;
        }
    }
}
