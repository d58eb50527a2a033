using UnityEngine;

public class ScreenRatio 
{
	public static int scrnRatio()
	{
		float wWidth;
		
		if(Screen.height >= Screen.width)
			wWidth = (float)Screen.height / (float)Screen.width;
		else
			wWidth = (float)Screen.width / (float)Screen.height;
		
		// Bucket by long/short side: up to 4:3 is 1, 3:2 is 2, 16:10 is 3, and longer is 4.
		if(wWidth <= 4.0f / 3.0f)
			return 1;
		else if(wWidth <= 3.0f / 2.0)
			return 2;
		else if(wWidth <= 1.6f)
			return 3;
		else
			return 4;

	}

}
