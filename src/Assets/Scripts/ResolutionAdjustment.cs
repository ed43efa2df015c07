/*
 * Converts positions and rectangles between a fixed 480 by 800 layout space and the real screen in
 * pixels. CalculateScreenRate refreshes the shared static factors. Both Convert overloads multiply
 * by these factors and both Reverse overloads undo them. Until the first calculation the factors
 * stay 1,1, so conversions return their input unchanged.
 */
using UnityEngine;

public class ResolutionAdjustment {
	public const float WIDTH  = 480;
	public const float HEIGHT = 800;
	
	public static void CalculateScreenRate(){
		// Time.frameCount acts as a cache key, so extra calls within one frame cost nothing.
		if(Time.frameCount == sCalculationFrame){
      return;
    }
		// Example: a 960 by 1600 screen gives 2,2 here and 0.5,0.5 for the reverse factors.
		sAdjustmentRate.x = Screen.width  / WIDTH;
		sAdjustmentRate.y = Screen.height / HEIGHT;
		sAdjustmentRateReverse.x = WIDTH  / Screen.width;
		sAdjustmentRateReverse.y = HEIGHT / Screen.height;
		sCalculationFrame = Time.frameCount;
	}

	public static Vector2 GetScreenRate(){
		return sAdjustmentRate;
	}

	public static Vector2 Convert(Vector2 iPosition){
		iPosition.x *= sAdjustmentRate.x;
		iPosition.y *= sAdjustmentRate.y;
		return iPosition;
	}
	
	public static Vector2 Reverse(Vector2 iPosition){
		iPosition.x *= sAdjustmentRateReverse.x;
		iPosition.y *= sAdjustmentRateReverse.y;
		return iPosition;
	}
	
	public static Rect Convert(Rect iRect){
		iRect.x      *= sAdjustmentRate.x;
		iRect.y      *= sAdjustmentRate.y;
		iRect.width  *= sAdjustmentRate.x;
		iRect.height *= sAdjustmentRate.y;
		return iRect;
	}
	
	public static Rect Reverse(Rect iRect){
		iRect.x      *= sAdjustmentRateReverse.x;
		iRect.y      *= sAdjustmentRateReverse.y;
		iRect.width  *= sAdjustmentRateReverse.x;
		iRect.height *= sAdjustmentRateReverse.y;
		return iRect;
	}
	
	private static int     sCalculationFrame      = -1;
	private static Vector2 sAdjustmentRate        = new Vector2(1,1);
	private static Vector2 sAdjustmentRateReverse = new Vector2(1,1);
}
