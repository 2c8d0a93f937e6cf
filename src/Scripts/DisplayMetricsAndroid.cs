/*
 * Converts between Android dp and pixels at dpi / 160 pixels per dp, e.g. 320 dpi makes 10 dp 20
 * px; an unknown dpi counts as 1 px per dp.
 */
using UnityEngine;

public class DisplayMetricsAndroid
{
	private static float Density
	{
		get
		{
			if(Screen.dpi <= 0)
			{
				return 1.0f;
			}

			return Screen.dpi / 160.0f;
		}
	}

	public static int PxFromDp(int _dp)
	{
		return Mathf.RoundToInt(_dp * Density);
	}

	public static int DpFromPx(int _px)
	{
		return Mathf.RoundToInt(_px / Density);
	}
}
