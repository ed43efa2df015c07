/*
 * While enabled, rocks the object's local rotation around X and Y with sine waves. Their phases
 * advance by random steps each frame, and their amplitude is MaxAmplitude scaled by the rate.
 */
using UnityEngine;

public class Swing : MonoBehaviour
{
	public Vector2 MaxAmplitude;

	private bool mEnable;
	private float mRate;
	private float mAngleX;
	private float mAngleY;

	public void SetEnable(bool iEnable)
	{
		mEnable = iEnable;
	}
	
	public void SetRate(float iRate)
	{
		mRate = iRate;
	}

	private void Awake()
	{
		mEnable = false;
		mRate = 0;
		mAngleX = 0;
		mAngleY = 0;
	}

	private void Update()
	{
		if(!mEnable) return;
		
		// Steps are taken per frame, not scaled by time, so the swing runs faster at higher frame
		// rates. Y advances 6 to 12 degrees a frame and X 0 to 10.
		mAngleX += Random.Range(0.0f, 10.0f);
		mAngleY += Random.Range(6.0f, 12.0f);
		if(mAngleX > 360) mAngleX -= 360;
		if(mAngleY > 360) mAngleY -= 360;

		float ampX = MaxAmplitude.x * mRate;
		float ampY = MaxAmplitude.y * mRate;
		// With MaxAmplitude.x of 20, a rate of 0.5 and a phase of 90, X tilts 10 degrees.
		float angleX = ampX * Mathf.Sin(mAngleX * Mathf.PI / 180.0f);
		float angleY = ampY * Mathf.Sin(mAngleY * Mathf.PI / 180.0f);
		
		transform.localRotation = Quaternion.Euler(angleX, angleY, 0);
	}
}
