/*
 * Reads the Android default locale as a "language_country" string and maps it to a game language
 * code.
 */
using UnityEngine;

public class DeviceLanguage : MonoBehaviour 
{
	public static string CurrentLanguage()
	{
		string deviceLanguage=string.Empty;
			
		using (AndroidJavaClass jc = new AndroidJavaClass("java.util.Locale"))
		{			
			using(AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getDefault"))
			{
				deviceLanguage = jo.Call<string>("getLanguage")+"_"+jo.Call<string>("getCountry");
			}
		}
		
		// Only these three pairs are recognized; every other locale yields "en".
		if (deviceLanguage=="en_US")
			return "en";
		else if(deviceLanguage=="zh_TW")
			return "tw";
		else if(deviceLanguage=="zh_CN")
			return "cn";
		else
			return "en";
	}
}
