/*
 * Stretches the Y scale by the screen aspect ratio, e.g. X 0.5 on a 480×800 screen gives Y 0.3;
 * Fixed records that a pass has run.
 */
using UnityEngine;

public class GuiFix : MonoBehaviour
{
    public bool Fixed;

    void Awake()
    {
        FixGui();
    }
	
    void Start()
    {
        FixGui();
    }
	
	public void FixGui()
	{
		// Scale X，Y
		Vector3 scale = transform.localScale;
        scale.y    = scale.x * ( (float)Screen.width / Screen.height );
        transform.localScale = scale;
		Fixed = true;
	}
	
}
