using Analytics;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Wraps the Flurry service. Only the copy that Instance returns opens an analytics session.
/// </summary>
public class FlurryLogic : ASingleton<FlurryLogic>
{
	private const string _iosApiKey = "YOUR_IOS_FLURRY_API_KEY";
	private const string _androidApiKey = "YOUR_ANDROID_FLURRY_API_KEY";

	private IAnalytics Service;

	protected override void Awake()
	{
		base.Awake();

		// Awake runs on every copy, so this check keeps a second copy from starting another
		// session.
		if (FlurryLogic.Instance == this)
		{
			Init();
		}
	}

	public void Init()
	{
		// Init is public and may run again. Once Service is set, repeat calls do nothing.
		if (Service == null)
		{
			Service = MonoSingleton<Flurry>.Instance;

			Service.SetLogLevel(LogLevel.None);

			Service.StartSession(_iosApiKey, _androidApiKey);

			Debug.Log("Init Flurry");
		}
	}

	#region LogEvent

	/// <summary>
	/// Log tutorial from user action
	/// </summary>
	public void LogTutorial(string tutorialStepName)
	{
		string EVENT_NAME = "TUTORIAL";

		Dictionary<string, string> PARAMETERS = new Dictionary<string, string>
		{
			{ "TUTORIAL_STEP", tutorialStepName },
		};

		LogEvent(EVENT_NAME, PARAMETERS);
	}

	/// <summary>
	/// Log ad watched from user action
	/// </summary>
	public void LogWatchAds(string adPlace, AdsManager.ADS_TYPE watchType, string adsSystem, int watchCountPerSession)
	{
		string EVENT_NAME = "WATCH_ADS";

		// Enum values and counts are sent as text because the parameter map holds strings only.
		Dictionary<string, string> PARAMETERS = new Dictionary<string, string>
		{
			{ "WATCH_ADS_PLACE", adPlace },
			{ "WATCH_ADS_TYPE", watchType.ToString() },
			{ "WATCH_ADS_COUNT_SESSION", watchCountPerSession.ToString() },
			{ "WATCH_ADS_SYSTEM", adsSystem },
		};

		LogEvent(EVENT_NAME, PARAMETERS);
	}

	/// <summary>
	/// Log buy in app from user action
	/// </summary>
	public void LogBuyInApp(BuyInAppType buyInAppType, int buyTotal, string buyPlace)
	{
		string EVENT_NAME = "BUY_INAPP";

		Dictionary<string, string> PARAMETERS = new Dictionary<string, string>
		{
			{ "BUY_TYPE", buyInAppType.ToString() },
			{ "BUY_COUNT", buyTotal.ToString() },
			{ "BUY_PLACE", buyPlace },
		};

		LogEvent(EVENT_NAME, PARAMETERS);
	}

	/// <summary>
	/// Submit event parameter to Flurry.
	/// </summary>
	/// <param name="eventName">The event is reported by this name</param>
	/// <param name="parameters">Additional parameters attached with the logged event</param>
	private void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		// This builds debug output only, with one "key value" line per parameter. For example,
		// LogTutorial("Map Screen") prints TUTORIAL and then TUTORIAL_STEP Map Screen.
		string parametrsLog = string.Empty;
		if (parameters != null)
		{
			foreach (var item in parameters)
			{
				parametrsLog += "\n" + item.Key + " " + item.Value;
			}
		}

		Debug.Log(eventName + parametrsLog);

		MonoSingleton<Flurry>.Instance.LogEvent(eventName, parameters);
	}

	#endregion LogEvent
}
