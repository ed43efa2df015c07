/*
 * Reports screen height over width and treats ratios of 1.5 or less as quadrate; for example, 1920
 * by 1080 gives 0.5625.
 */
using UnityEngine;

public static class Util
{    
    public static float getAspectRatio()
    {
    	return (float)Screen.height / Screen.width;
    }
    
    public static bool IsQuadrateDevice()
    {
    	if (getAspectRatio() <= 1.5f)
    		return true;
    	return false;
    }
}
