/*
 * Buckets the long-to-short screen ratio, in either orientation, into 1 (up to 4:3), 2 (up to
 * 3:2), 3 (up to 1.6) or 4; for example, 1136x640 gives 1.775, so 4.
 */
using UnityEngine;

public class ScreenRatio 
{
	public static int scrnRatio()
	{
		float ratio;
		
		if(Screen.height >= Screen.width)
			ratio = (float)Screen.height / Screen.width;
		else
			ratio = (float)Screen.width / Screen.height;
		
		if(ratio <= 4.0f / 3.0f)
			return 1;
		else if(ratio <= 3.0f / 2.0)
			return 2;
		else if(ratio <= 1.6f)
			return 3;
		else
			return 4;

	}

}
