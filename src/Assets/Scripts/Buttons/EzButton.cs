using UnityEngine;

public class EzButton : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (guiTexture.HitTest(touch.position))
			{
			
			}
		}
	}
}
