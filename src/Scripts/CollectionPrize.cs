/*
 * Shows one prize model in front of this object's camera and copies the camera's render target
 * into a Texture2D when asked. SetPrize swaps the model under the child named Locator and sets
 * mDirty. The next Update that finds the model with child transforms then recenters it and strips
 * its Prize component, rigidbody and colliders. SetTexture arms a one-shot capture that
 * OnPostRender performs only after that cleanup, and IsRendering turns true again once the pixels
 * are copied.
 */
using UnityEngine;

public class CollectionPrize : MonoBehaviour
{
    private Camera mCamera;
    private Transform mLocator;
    private Transform mPrize;
    private bool mDirty;
    private bool mRendering;
    private Texture2D mTexture;

    /// <summary>
    /// Start must have found the Locator before this runs. The old model is destroyed before the
    /// lookup, so an ID with no parameters leaves the view empty.
    /// </summary>
    public void SetPrize(int iPrizeID)
    {
        if (mPrize != null)
        {
            Destroy(mPrize.gameObject);
        }

        PrizeParameters prize = Prizes.GetParameters(iPrizeID);
        if (prize == null)
        {
            return;
        }

        // Clears any rotation left on the locator so each new model starts from its unrotated
        // pose.
        mLocator.localRotation = Quaternion.identity;

        Transform original = prize.Prize;
        mPrize = (Transform)Instantiate(original, Vector3.zero, Quaternion.identity);
        mPrize.parent = mLocator;
        mPrize.localPosition = prize.CameraPosition;
        mPrize.localRotation = original.localRotation * Quaternion.Euler(prize.CameraRotation);
        mPrize.localScale = original.localScale;

        // 賞品は投げられないようにする
        Rigidbody rb = mPrize.GetComponent<Rigidbody>();
        // The prefab must carry a Rigidbody; kinematic and without gravity, the model stays where
        // it is placed until Update removes the rigidbody.
        rb.useGravity = false;
        rb.isKinematic = true;

        // 描画を調整するためにタグとレイヤーを周囲と同じにする
        Transform[] childs = mLocator.GetComponentsInChildren<Transform>();
        for (int i = 0; i < childs.Length; ++i)
        {
            childs[i].gameObject.tag = gameObject.tag;
            childs[i].gameObject.layer = gameObject.layer;

        }

        mDirty = true;
    }

    public void SetTexture(Texture2D iTexture)
    {
        mTexture = iTexture;
        mRendering = false;
    }

    public bool IsRendering()
    {
        return mRendering;
    }

    private void Awake()
    {
        mCamera = null;
        mLocator = null;
        mPrize = null;
        mDirty = false;
        mRendering = true;
        mTexture = null;
    }

    private void Start()
    {
        mCamera = GetComponent<Camera>();
        Transform[] childs = GetComponentsInChildren<Transform>();
        for (int i = 0; i < childs.Length; ++i)
        {
            if (childs[i].name == "Locator")
            {
                mLocator = childs[i];
            }
        }
    }

    private void Update()
    {
        if (!mDirty)
        {
            return;
        }
        if (mPrize == null)
        {
            return;
        }
        if (mPrize.transform.childCount == 0)
        {
            return;
        }
        Destroy(mPrize.GetComponent<Prize>());
        // 重心位置を調整する
        Rigidbody rigidbody = mPrize.GetComponent<Rigidbody>();
        Vector3 offset = rigidbody.worldCenterOfMass - rigidbody.position;
        // Only the length of the offset is used, and the model is moved straight down by it,
        // replacing the CameraPosition set in SetPrize; an offset of (0.3, 0.4, 0) gives local
        // position (0, -0.5, 0).
        mPrize.transform.localPosition = new Vector3(0.0f, -offset.magnitude, 0.0f);
        Destroy(rigidbody);

        Collider[] colliders = mPrize.GetComponentsInChildren<Collider>();
        int length = colliders.Length;
        for (int i = 0; i < length; ++i)
        {
            Destroy(colliders[i]);
        }

        mDirty = false;
    }

    private void OnPostRender()
    {
        if (mDirty)
        {
            return;
        }
        if (mRendering)
        {
            return;
        }

        // ReadPixels reads from the active render texture, so the camera's target is made active
        // for the copy and the previous one is restored afterward.
        RenderTexture target = mCamera.targetTexture;
        RenderTexture temporary = RenderTexture.active;
        RenderTexture.active = target;
        mTexture.ReadPixels(new Rect(0, 0, target.width, target.height), 0, 0);
        mTexture.Apply(false);

        // Dropping the texture and setting mRendering makes each SetTexture call produce exactly
        // one capture.
        mTexture = null;
        mRendering = true;

        RenderTexture.active = temporary;
    }
}
