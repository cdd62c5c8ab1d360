/*
 * Rounds floats to whole numbers. Round sends exact halves up (2.5 gives 3, -2.5 gives -2), while
 * RoundToZero sends them toward zero (2.5 gives 2, -2.5 gives -2).
 */
using UnityEngine;

public class AccessMathUtil
{
	public AccessMathUtil() {}
	
	public static float Round(float f)
	{
		float flo = Mathf.Floor(f);
		if(f - flo < 0.5f)
			return flo;
		return flo + 1f;
	}
	
	public static float RoundToZero(float f)
	{
		float flo = Mathf.Floor(f);
		if(f >= 0f)
		{
			if(f - flo <= 0.5f)
				return flo;
			return flo + 1f;
		}
		else
		{
			if(f - flo >= 0.5f)
				return flo + 1f;
			return flo;
		}
	}
}
