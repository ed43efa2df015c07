using UnityEngine;

public class ResolutionAdjustment {
	public const float WIDTH  = 480;
	public const float HEIGHT = 800;
	
	public static void CalculateScreenRate(){
		if(Time.frameCount == mCalclationFrame){
      return;
    }
		mAdjustmentRate.x = Screen.width  / WIDTH;
		mAdjustmentRate.y = Screen.height / HEIGHT;
		mAdjustmentRateReverce.x = WIDTH  / Screen.width;
		mAdjustmentRateReverce.y = HEIGHT / Screen.height;
		mCalclationFrame = Time.frameCount;
	}

	public static Vector2 GetScreenRate(){
		return mAdjustmentRate;
	}

	public static Vector2 Convert(Vector2 iPosition){
		iPosition.x *= mAdjustmentRate.x;
		iPosition.y *= mAdjustmentRate.y;
		return iPosition;
	}
	
	public static Vector2 Reverse(Vector2 iPosition){
		iPosition.x *= mAdjustmentRateReverce.x;
		iPosition.y *= mAdjustmentRateReverce.y;
		return iPosition;
	}
	
	public static Rect Convert(Rect iRect){
		iRect.x      *= mAdjustmentRate.x;
		iRect.y      *= mAdjustmentRate.y;
		iRect.width  *= mAdjustmentRate.x;
		iRect.height *= mAdjustmentRate.y;
		return iRect;
	}
	
	public static Rect Reverse(Rect iRect){
		iRect.x      *= mAdjustmentRateReverce.x;
		iRect.y      *= mAdjustmentRateReverce.y;
		iRect.width  *= mAdjustmentRateReverce.x;
		iRect.height *= mAdjustmentRateReverce.y;
		return iRect;
	}
	
	private static int     mCalclationFrame      = -1;
	private static Vector2 mAdjustmentRate        = new Vector2(1,1);
	private static Vector2 mAdjustmentRateReverce = new Vector2(1,1);
}
