/*
 * Turns touch drags, the Vertical axis or the W and S keys into a scroll offset with momentum,
 * springy overshoot and damping. reset sets the range, from 0 down to minus max. Each detect call
 * then advances by the wall-clock time since the previous call and returns the offset.
 */
using UnityEngine;
using System;

public static class Scroll
{
	private static float offset;
	private static float offsetMax;
	private static float speedms;
	private static DateTime date;
	
	public static void stop()
	{
		speedms = 0;
	}
	
	public static void reset(float max)
	{
		offset = 0;
		offsetMax = -max;
		speedms = 0;
		date = DateTime.Now;
	}
	
	public static float detect()
	{
		TimeSpan timeSpan = DateTime.Now - date;
		
		bool revUp = false;
		bool revDw = false;
		if(Input.touchCount > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Moved){
				if(Input.GetTouch(0).deltaTime > 0){
					speedms = Input.GetTouch(0).deltaPosition.y / (Input.GetTouch(0).deltaTime*1000);
				}
			}else if(Input.GetTouch(0).phase == TouchPhase.Began){
				speedms = 0;
			}
		}else if(Input.GetAxis("Vertical") != 0){
			speedms = Input.GetAxis("Vertical") / 3.0f;
		}
		if(speedms > 10){speedms = 10;}
		if(speedms < -10){speedms = -10;}
		
		if(Property.keyControl){
			if(Input.GetKey(KeyCode.S)){
				speedms = -2;
			}
			if(Input.GetKey(KeyCode.W)){
				speedms = 2;
			}
		}
		
		if(offset > 0)
		{
			speedms += offset * 0.0003f;
			revUp = true;
		}
		if(offset < offsetMax)
		{
			speedms -= (offsetMax - offset) * 0.0003f;
			revDw = true;
		}
		
		offset -= (float)timeSpan.TotalMilliseconds * speedms;
		
		// Over 25 ms the speed keeps 0.98 of itself, over 50 ms 0.96, and from 1250 ms on it
		// stops; it never keeps more than 0.98.
		float revision = 1.0f - 0.02f * (float)timeSpan.TotalMilliseconds/25.0f;
		if(revision < 0){revision = 0;}
		if(revision > 0.98){revision = 0.98f;}
		speedms *= revision;
		
		// An overshoot that crosses back inside the range snaps to the edge and stops.
		if(revUp && offset < 0)
		{
			speedms = 0;
			offset = 0;
		}
		if(revDw && offset > offsetMax)
		{
			speedms = 0;
			offset = offsetMax;
		}
		date = DateTime.Now;
		return offset;
	}
}
