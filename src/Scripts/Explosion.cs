/*
 * A one-shot physics burst. On its first physics step it pushes prize and repair objects away from
 * its own position, then destroys its GameObject. Prizes are pushed only while the special curtain
 * is open or when they lie at a lower z than the curtain.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
	public float Power;
	public float Radius;
	
	private Curtain mCurtain;
	
	private void Awake()
	{
		mCurtain = null;
	}

	private void Start()
	{
		GameObject[] aList = GameObject.FindGameObjectsWithTag("Curtain");
		for(int i = 0; i < aList.Length; ++i)
		{
			if(aList[i].name == "Curtain_Special")
			{
				mCurtain = aList[i].GetComponent<Curtain>();
				break;
			}
		}
	}
	
	/// <summary>
	/// Without a Curtain-tagged object named Curtain_Special, this returns every step, so nothing
	/// is pushed and the object stays.
	/// </summary>
	private void FixedUpdate()
	{
		if(mCurtain == null)
		{
			return;
		}
		
		GameObject[] aList = null;
		bool aHit = mCurtain.IsOpen();
		float aCurtainZ = mCurtain.transform.position.z;
		
		aList = GameObject.FindGameObjectsWithTag("Prize");
		if(aList != null)
		{
			for(int i = 0; i < aList.Length; ++i)
			{
				if((aHit == true) || (aList[i].transform.position.z < aCurtainZ))
				{
					Rigidbody aRigidbody = aList[i].rigidbody;
					if(aRigidbody != null && aRigidbody.isKinematic == false)
					{
						AddForce(aList[i].rigidbody);
					}
				}
			}
		}
		
		aList = GameObject.FindGameObjectsWithTag("RepairObject");
		if(aList != null)
		{
			for(int i = 0; i < aList.Length; ++i)
			{
				AddForce(aList[i].rigidbody);
			}
		}
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// The force is Power times mass, so bodies of any mass get the same acceleration; Power 10 on
	/// mass 2 gives 20. It also makes kinematic repair objects dynamic.
	/// </summary>
	private void AddForce(Rigidbody iRigidbody)
	{
		if(iRigidbody != null)
		{
			iRigidbody.isKinematic = false;
			iRigidbody.AddExplosionForce(Power * iRigidbody.mass, transform.position, Radius);
		}
	}
}
