/*
 * Builds a belt of BlockCount physics blocks side by side along local x and moves them Speed units
 * per second each FixedUpdate. A block that passes the end wraps back to the start with its
 * overshoot kept. Models are copied in as children turned 180 degrees about y, sharing this
 * object's tag and layer.
 */
using UnityEngine;

public class Conveyer : MonoBehaviour
{
    public Vector3 CenterOffset;

    public int BlockCount;

    public Vector3 BlockSize;

    public float Speed;

    public Transform BlockBase;

    public Transform[] Models;

    private Vector3 mStartPosition;
    private Vector3 mEndPosition;

    private Transform[] mBlocks;
    private Rigidbody[] mRigidbodys;
    private BoxCollider[] mColliders;

    private void Awake()
    {
        // The belt spans half its length on each side of CenterOffset: 4 blocks 2 wide give start
        // x -4, end x 4, and blocks at -4, -2, 0 and 2.
        mStartPosition = CenterOffset + new Vector3(-(BlockSize.x * BlockCount) * 0.5f, 0.0f, 0.0f);
        mEndPosition = CenterOffset + new Vector3((BlockSize.x * BlockCount) * 0.5f, 0.0f, 0.0f);

        mBlocks = new Transform[BlockCount];
        mRigidbodys = new Rigidbody[BlockCount];
        mColliders = new BoxCollider[BlockCount];
        for (int i = 0; i < BlockCount; ++i)
        {
            mBlocks[i] = GameMain.CreateObject(BlockBase, Vector3.zero, Quaternion.identity);
            mBlocks[i].parent = transform;
            mBlocks[i].localPosition = mStartPosition + new Vector3(BlockSize.x * i, 0.0f, 0.0f);
            mBlocks[i].gameObject.tag = gameObject.tag;
            mBlocks[i].gameObject.layer = gameObject.layer;

            mRigidbodys[i] = mBlocks[i].GetComponent<Rigidbody>();
            mColliders[i] = mBlocks[i].GetComponent<BoxCollider>();
            // The BlockBase prefab must have a Rigidbody and a BoxCollider; the collider is sized
            // here to BlockSize.
            mColliders[i].size = BlockSize;
        }

        if (Models != null)
        {
            for (int i = 0; i < Models.Length; ++i)
            {
                Transform original = Models[i];
                Transform child = GameMain.CreateObject(original, Vector3.zero, Quaternion.identity);
                child.parent = transform;
                child.localPosition = original.localPosition;
                child.localRotation = original.localRotation * Quaternion.Euler(0.0f, 180.0f, 0.0f);
                child.localScale = original.localScale;
                child.gameObject.tag = gameObject.tag;
                child.gameObject.layer = gameObject.layer;
            }
        }
    }

    private void FixedUpdate()
    {
        Vector3 addition = new Vector3(Speed * Time.deltaTime, 0.0f, 0.0f);
        Vector3 parent = transform.position;

        for (int i = 0; i < BlockCount; ++i)
        {
            Transform block = mBlocks[i];
            Rigidbody rigidbody = mRigidbodys[i];

            rigidbody.MovePosition(rigidbody.position + addition);

            // Only the end is checked, so blocks wrap only while moving toward +x. World offset
            // from the parent is compared with a local end, so this matches local x while this
            // object is unrotated and unscaled. With end 4 and start -4, a block at 4.3 reappears
            // at -3.7.
            if (rigidbody.position.x - parent.x >= mEndPosition.x)
            {
                block.localPosition = mStartPosition + ((rigidbody.position - parent) - mEndPosition);
            }
        }
    }
}
