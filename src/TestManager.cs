/*
 * Bridges to Android Java code. Awake stores the newest instance in the static field, then Init
 * creates the Java class handles and gets the current activity.
 */
using UnityEngine;

public class TestManager : MonoBehaviour 
{
	static TestManager mInstance;
	AndroidJavaClass unityPlayer;
	AndroidJavaClass jc;
	AndroidJavaObject jo;

	void Awake()
	{
		mInstance = this;
		Init();	
	}

	public static TestManager Instance
	{
		get { return mInstance; }
	}

	void Init()
	{
		// Each handle is created only if it is still null, so later Init calls reuse the existing
		// objects.
		if(unityPlayer == null)
        {
			unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		}

		if(jc == null)
		{
			jc = new AndroidJavaClass("com.CommonAbc");
		}

		if(jo == null)
        {
			jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}

		// The static init call is made only when both the class and the activity are available.
		if(jc != null && jo != null)
        {
            jc.CallStatic("init", jo);
			Debug.LogError("init");
		}
	}

	public void ADShow()
	{
		Debug.LogError("adshow1");
		if(jo != null)
		{
			Debug.LogError("adshow");
            jc.CallStatic("showAd", jo, "20");	
		}
	}
}
