/*
 * Sets up analytics when constructed and forwards game events to them. The constructor probes
 * Firebase by logging a test event and sets isGooglePlayAvailable from the result. It then checks
 * Firebase dependencies, initialises AdjustTrackName and Umeng, and subscribes to rewarded-ad
 * events. Custom events go to Firebase only while that flag holds. OnFirstEvent sends a name once
 * per save by recording it in firstStats, and AdjustEvent maps a name through AdjustTrackName
 * before tracking it.
 */
using System;
using System.Collections.Generic;
using com.adjust.sdk;
using Firebase;
using Firebase.Analytics;
using UnityEngine;

public class SocialAndStats
{
	private bool isGooglePlayAvailable = false;

	public SocialAndStats ()
	{
		// Must come before InitFirebase, which does nothing unless the probe succeeded.
		this.CheckGoogleServiceAvailable ();
		InitFirebase ();
		AdjustTrackName.Init ();
		Umeng.Analytics.Start ();
		InitEvents ();
	}
		

	private void InitFirebase()
	{
		if (isGooglePlayAvailable) {
			// The continuation runs after the asynchronous check, so events logged earlier still
			// reach Firebase before the flag can be cleared.
			FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
				if (task.Result == Firebase.DependencyStatus.Available) {
					FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventLogin);
					FirebaseAnalytics.SetUserProperty("AppVersion", Application.version);
				} else {
					isGooglePlayAvailable = false;
					Debug.Log("Firebase not available");
				}
			});
		}
	}

	private void InitEvents()
	{
		EventManager.StartListening (EVENT_TYPE.OnRewardAdFinish, OnRewardAdFinish);
		EventManager.StartListening (EVENT_TYPE.OnRewardAdClosed, OnRewardAdClosed);
	}

	#region 观看广告管理
	private void OnRewardAdFinish(object param)
	{
		OnCustomEvent ("Reward_Finish");
	}

	private void OnRewardAdClosed(object param)
	{
		OnCustomEvent ("Reward_Close");
	}
	#endregion

	public void OnFirstEvent(string name, Dictionary<string,object> dic = null)
	{
		// The name is recorded and saved before sending, so the event is not sent again for this
		// save even when the flag is false.
		if (!TSingleton<Global>.Singleton.m_SaveManager.playerData.firstStats.Contains (name)) {
			TSingleton<Global>.Singleton.m_SaveManager.playerData.firstStats.Add (name);
			TSingleton<Global>.Singleton.m_SaveManager.SaveData ();
			OnCustomEvent (name, dic);
		}
	}

	#region 统计

	public void OnCustomEvent(string name, Dictionary<string,object> dic = null)
	{
		if (isGooglePlayAvailable) {
			if (dic == null || dic.Count == 0) {
				Firebase.Analytics.FirebaseAnalytics.LogEvent (name);
			} else {
				var parameters = new Firebase.Analytics.Parameter[dic.Count];
				int i = 0;
				foreach (var kv in dic) {
					// Values are sent as their ToString text, so {"level": 3} becomes the
					// parameter level = "3".
					parameters [i] = new Firebase.Analytics.Parameter (kv.Key, kv.Value.ToString ());
					i++;
				}
				Firebase.Analytics.FirebaseAnalytics.LogEvent (name, parameters);
			}
		}
	}

	public void AdjustEvent(string eventName)
	{
		var name = AdjustTrackName.GetAdjustTrackName(eventName);
		AdjustEvent adEvent = new AdjustEvent(name);
		Adjust.trackEvent(adEvent);
		Debug.Log("Adjust Event: " + eventName + ",param: "+name);
	}
	#endregion

	void CheckGoogleServiceAvailable()
	{
		Debug.Log ("Start try firebase");
		try {
			// If this test event throws, Firebase logging is treated as unavailable for the whole
			// session.
			Firebase.Analytics.FirebaseAnalytics.LogEvent("TryFireBase");
			isGooglePlayAvailable = true;
		} catch {
			isGooglePlayAvailable = false;
			Debug.Log ("Google Play not available");
		}
	}
}
