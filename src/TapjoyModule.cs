using UnityEngine;

public class TapjoyModule
{
	private const string CLASS_NAME = "jp.rentero.module.TapjoyModule";

	private static AndroidJavaObject jo = null;

	private static AndroidJavaObject GetJO ()
	{
		if (jo == null) {
			jo = new AndroidJavaObject (CLASS_NAME);
		}

		return jo;
	}

	/// <summary>
	/// Starts the Tapjoy session when the app comes back to the foreground.
	/// </summary>
	public static void Connect(){
		GetJO().CallStatic("connect");
	}

	public static void Stop(){
		GetJO().CallStatic("stop");
	}
}
