using UnityEngine;

/// <summary>
/// Tells the Android app that hosts the player about the scene's events: on Android it calls the
/// method of that name on the player's current activity, elsewhere it only logs the call.
/// </summary>
public class AndroidCall
{
	public static readonly AndroidCall Instance = new AndroidCall();

	public void CallAndroid(string method, params object[] args)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call(method, args);
		}
		else
		{
			Debug.Log("CallAndroid " + method);
		}
	}
}
