/*
 * Makes a target follow an optional parent at a fixed offset. On any collision it spawns every hit
 * effect at its position, destroys the other body's object and itself, then sends OnBreakTarget
 * upward.
 */
using UnityEngine;

public class ShootTarget : MonoBehaviour
{
	public Transform[] HitEffects;
	
	private Transform mParent;
	private Vector3 mOffset;
	
	public void SetParent(Transform iParent, Vector3 iOffset)
		{
		mParent = iParent;
		mOffset = iOffset;
	}
	
	// Use this for initialization
	void Awake ()
		{
		mParent = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(mParent == null)
		{
			return;
		}
		transform.position = mParent.position + mOffset;
	}
	
	void OnCollisionEnter(Collision iCollision)
	{
		// 破壊演出
		for(int i = 0 ; i < HitEffects.Length ; i ++)
		{
			GameMain.CreateObject(HitEffects[i], transform.position, Quaternion.identity);
		}
	
		Destroy (iCollision.rigidbody.gameObject);
		Destroy (gameObject);

		gameObject.SendMessageUpwards("OnBreakTarget");
	}
}
