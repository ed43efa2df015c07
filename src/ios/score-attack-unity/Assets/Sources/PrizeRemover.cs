/*
 * Trigger volume that removes prizes. For a rigidbody tagged "Prize" it sends OnDestroyPrize up
 * the hierarchy to the owning PrizeGenerator, then asks the object tagged PrizeCamera to release
 * that prize.
 */
using UnityEngine;

public class PrizeRemover : MonoBehaviour
{
	void OnTriggerEnter(Collider iCollider)
	{
		// 衝突したのが剛体を持つオブジェクトでなければ終了
		Rigidbody iRigidbody = iCollider.attachedRigidbody;
		if (iRigidbody == null)
		{
			return;
		}

		// 衝突したのが景品でなければ終了
		GameObject iObject = iRigidbody.gameObject;
		if (iObject.tag != "Prize")
		{
			return;
		}

		// 景品に対して削除を指示
		iObject.SendMessageUpwards("OnDestroyPrize");

		// カメラが景品を映している状態を解除
		GameObject iCamera = GameObject.FindWithTag("PrizeCamera");
		if (iCamera != null)
		{
			iCamera.SendMessage("Release", iObject.transform);
		}
	}
}
