/*
 * Reports app, race and menu events as Google Universal Analytics event hits, tagging each with a
 * per-install key and a per-session key kept in PlayerPrefs. The constructor loads or creates the
 * install key first, then derives a shortened session key from it and bumps a stored session
 * counter, so every report method depends on it having run. Each report method writes a debug line
 * and, only when sending is enabled, posts hits whose category is the install key, whose action is
 * "session [label]" and whose label carries a local time stamp. This define keeps the Conditional
 * DebugLog calls compiled in.
 */
#define SHOW_DEBUG_LOGS

using UnityEngine;
using System;
using System.Diagnostics;

public class AnalyticsMsgHolder
{
	#region ENUMS

	/// <summary>
	/// EnterMenuState turns GameController.States into this enum by integer cast, so each member's
	/// numeric value decides which game state it stands for; Off is -1.
	/// </summary>
	public enum MenuScreen
	{
		Startup,
		Mainmenu,
		ChooseRacers,
		ChooseHoverboards,
		ModShop,
		Race,
		PitStop,
		Wormhole,
		FirstInstructions,
		SaveSlots,
		PlayerHome,
		Demovideo,
		StageInstore,
		KillswitchState,
		IntroVideo,
		Off = -1
	}

	#endregion

	#region CONSTANTS

	private const string AppStartLabel = "Start";
	private const string AppStopLabel = "Stop";
	private const string ScreenEnterLabel = "Screen";
	private const string RaceEventLabel = "Race";

	private const string PitStopLabel = "PitStopStay";
	private const string WarehouseLabel = "WarehouseStay";
	private const string RacingLabel = "RacingTime";
	private const string PortalsHitLabel = "PortalsHit";
	private const string BonusMissLabel = "BonusMiss";
	private const string TrackingLostLabel = "TrackingLost";
	private const string DistanceToCamLabel = "DistanceToCam";

	private const string InstallKeyName = "InstallKey";
	private const string SessionKeyName = "SessionKey";
	private const string TimeStampName = "TimeStamp";

	public const string Empty = "";
	public const string PauseMenu = "Pause";
	public const string SubmenuSettings = "Settings";
	public const string SubmenuHelp = "Help";
	public const string SubmenuHelpGame = SubmenuHelp + " / GameHelp";
	public const string SubmenuHelpCamera = SubmenuHelp + " / CameraHelp";
	public const string SubmenuHelpSteering = SubmenuHelp + " / SteeringHelp";

	#endregion

	#region FIELDS

	/// <summary>
	/// Kept between calls: states that fall to the default branch leave the previous text in place,
	/// and any submenu is then appended to it.
	/// </summary>
	private string guaMenuScreen;

	#endregion

	public AnalyticsMsgHolder(GoogleUniversalAnalytics gua, bool showDebugLogs, bool sendMessages)
	{
		myGua = gua;

		ShowDebugLogs = showDebugLogs;
		SendGuaMessages = sendMessages;

		// The install key must be set before the session key, which is built from it.
		CheckAndGenerateInstallationKey(gua.trackingID, gua.appName);
		GenerateSessionKey(InstallationKey);
	}

	#region PROPERTIES

	private GoogleUniversalAnalytics myGua { get; set; }
	private bool ShowDebugLogs { get; set; }
	private bool SendGuaMessages { get; set; }
	private string InstallationKey { get; set; }
	private string SessionKey { get; set; }
	/// <summary>
	/// Local time, read twice, as "short date - long time".
	/// </summary>
	private string TimeStamp { get { return string.Format("{0} - {1}", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString()); } }

	#endregion

	#region PUBLIC METHODS

	public void AppStarted()
	{
		DebugLog("AppStart");

		if (!SendGuaMessages)
			return;

		// Seven hits, one per device property, all with value -1.
		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, AppStartLabel), string.Format("DeviceModel : {0} [{1}]", SystemInfo.deviceModel, TimeStamp), -1);
		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, AppStartLabel), string.Format("DeviceName : {0} [{1}]", SystemInfo.deviceName, TimeStamp), -1);
		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, AppStartLabel), string.Format("ProcessorCount : {0} [{1}]", SystemInfo.processorCount.ToString(), TimeStamp), -1);
		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, AppStartLabel), string.Format("ProcessorType : {0} [{1}]", SystemInfo.processorType, TimeStamp), -1);
		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, AppStartLabel), string.Format("SystemMemorySize : {0} [{1}]", SystemInfo.systemMemorySize + "MB", TimeStamp), -1);
		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, AppStartLabel), string.Format("GraphicsMemorySize : {0} [{1}]", SystemInfo.graphicsMemorySize + "MB", TimeStamp), -1);
		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, AppStartLabel), string.Format("OperatingSystem : {0} [{1}]", SystemInfo.operatingSystem, TimeStamp), -1);
	}

	public void AppStopped()
	{
		DebugLog("AppStop");

		if (!SendGuaMessages)
			return;

		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, AppStopLabel), string.Format("{0} [{1}]", "- TBD -", TimeStamp), -1);
	}

	/// <summary>
	/// The stay time in seconds goes out as the event value; PitStopStay and the other race methods
	/// share the Race label in the action.
	/// </summary>
	public void PitStopStay(int stayTime)
	{
		DebugLog("PitStop stayed " + stayTime + "sec");

		if (!SendGuaMessages)
			return;

		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, RaceEventLabel), string.Format("{0} [{1}]", PitStopLabel, TimeStamp), stayTime);
	}

	public void WarehouseStay(int stayTime)
	{
		DebugLog("Warehouse stayed " + stayTime + "sec");

		if (!SendGuaMessages)
			return;

		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, RaceEventLabel), string.Format("{0} [{1}]", WarehouseLabel, TimeStamp), stayTime);
	}

	public void RacingDuration(int duration)
	{
		DebugLog("Raced " + duration + "sec");

		if (!SendGuaMessages)
			return;

		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, RaceEventLabel), string.Format("{0} [{1}]", RacingLabel, TimeStamp), duration);
	}

	/// <summary>
	/// Index 0 is level 1; times are truncated by the int cast, so {12.7f, 30.2f} sends
	/// "RacingTime-Level-01" with 12 and "RacingTime-Level-02" with 30. The prefix is fixed, so
	/// level 10 becomes "Level-010".
	/// </summary>
	public void RacingInLevels(float[] racingInLevels)
	{
		for (int i = 0; i < racingInLevels.Length; i++)
		{
			int level = i + 1;
			int time = (int)racingInLevels[i];
			DebugLog("Raced " + time + "sec in Level_0" + level);

			// Continue rather than return, so each level is still logged when sending is off.
			if (!SendGuaMessages)
				continue;

			myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, RaceEventLabel), string.Format("{0}{1} [{2}]", RacingLabel, "-Level-0" + level, TimeStamp), time);
		}
	}

	public void HitPortalsCount(int count)
	{
		DebugLog("Hit Portals count " + count);

		if (!SendGuaMessages)
			return;

		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, RaceEventLabel), string.Format("{0} [{1}]", PortalsHitLabel, TimeStamp), count);
	}

	public void MissedBonusCount(int count)
	{
		DebugLog("Missed Bonus count " + count);

		if (!SendGuaMessages)
			return;

		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, RaceEventLabel), string.Format("{0} [{1}]", BonusMissLabel, TimeStamp), count);
	}

	/// <summary>
	/// Same per-level scheme as RacingInLevels, with counts sent unchanged.
	/// </summary>
	public void TrackingLostInLevels(int[] lostTrackingInLevels)
	{
		for (int i = 0; i < lostTrackingInLevels.Length; i++)
		{
			int level = i + 1;
			int count = lostTrackingInLevels[i];
			DebugLog("Tracking lost x" + count + " in Level_0" + level);

			if (!SendGuaMessages)
				continue;

			myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, RaceEventLabel), string.Format("{0}{1} [{2}]", TrackingLostLabel, "-Level-0" + level, TimeStamp), count);
		}
	}

	public void DistanceToCam(int distance)
	{
		DebugLog("Distance to cam " + distance);

		if (!SendGuaMessages)
			return;

		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, RaceEventLabel), string.Format("{0} [{1}]", DistanceToCamLabel, TimeStamp), distance);
	}

	public void EnterMenuState(GameController.States baseMenu, string subMenu = Empty, bool pause = false)
	{
		// Relies on the numeric values of GameController.States and MenuScreen lining up.
		MenuScreen command = (MenuScreen)((int)baseMenu);

		switch (command)
		{
			case MenuScreen.Mainmenu:
			case MenuScreen.ChooseRacers:
			case MenuScreen.ChooseHoverboards:
			case MenuScreen.ModShop:
			case MenuScreen.PitStop:
			case MenuScreen.SaveSlots:
			case MenuScreen.PlayerHome:
			case MenuScreen.Startup:
			case MenuScreen.KillswitchState:
			case MenuScreen.IntroVideo:
				{
					guaMenuScreen = command.ToString();
					break;
				}
			case MenuScreen.Race:
			case MenuScreen.Wormhole:
			case MenuScreen.Off:
				{
					// These states are bracketed, e.g. Race gives "[Race]".
					guaMenuScreen = string.Format("[{0}]", command);
					break;
				}
			case MenuScreen.FirstInstructions:
			case MenuScreen.Demovideo:
			case MenuScreen.StageInstore:
			default:
				break;
		}

		// Pause replaces the base screen name, so a paused race reports "Pause" rather than
		// "[Race]".
		if (pause)
			guaMenuScreen = PauseMenu;

		// PitStop with "Settings" gives "PitStop / Settings"; the Help constants already contain
		// their own " / " paths.
		if (subMenu != Empty)
			guaMenuScreen += " / " + subMenu;

		DebugLog("Entered Menu screen " + command);

		if (!SendGuaMessages)
			return;

		myGua.sendEventHit(InstallationKey, string.Format("{0} [{1}]", SessionKey, ScreenEnterLabel), string.Format("{0} [{1}]", guaMenuScreen, TimeStamp), -1);
	}

	#endregion
	
	#region PRIVATE FUNCTIONS

	private string GenerateInstallationID()
	{
		// A new GUID in its default 36-character hyphenated form.
		return Guid.NewGuid().ToString();
	}

	private void CheckAndGenerateInstallationKey(string trackingID, string appName)
	{
		// One install key per tracking ID and app name pair, kept across launches in PlayerPrefs.
		string installKeySaveName = string.Format("{0}_{1}", trackingID, appName);

		if (!PlayerPrefs.HasKey(installKeySaveName))
		{
			PlayerPrefs.SetString(installKeySaveName, GenerateInstallationID());
			PlayerPrefs.Save();
		}

		InstallationKey = PlayerPrefs.GetString(installKeySaveName);
	}

	/// <summary>
	/// Keeps the first 8 characters, inserts "..." at index 8, skips indices 9 up to Length-4
	/// (sessionJumper is still empty there) and keeps the last 3, so a 36-character GUID becomes 14
	/// characters; a key of 8 or fewer characters is copied unchanged.
	/// </summary>
	private void GenerateSessionKey(string installKey)
	{
		string sessionJumper = string.Empty;
		string tempKey = string.Empty;

		for (int i = 0; i < installKey.Length; i++)
		{
			if (i == 8)
				tempKey += ("...");
			else if (i > 8 && i < installKey.Length - 3)
			{
				tempKey += (sessionJumper);
				continue;
			}
			else
				tempKey += (installKey[i]);
		}

		// The shortened key doubles as the PlayerPrefs name of this install's session counter.
		sessionJumper = tempKey;

		if (!PlayerPrefs.HasKey(sessionJumper))
		{
			PlayerPrefs.SetInt(sessionJumper, 0);
			PlayerPrefs.Save();
		}

		// The counter starts at 0 on first use, so the first session is 1; it is saved right away
		// so the next launch continues from it.
		int nextSessionID = PlayerPrefs.GetInt(sessionJumper);
		nextSessionID++;

		PlayerPrefs.SetInt(sessionJumper, nextSessionID);
		PlayerPrefs.Save();

		sessionJumper += "_";
		// Pads to two digits: session 7 gives "_07", session 12 gives "_12", session 123 gives
		// "_123".
		if (nextSessionID < 10)
			sessionJumper += "0";

		sessionJumper += nextSessionID;

		SessionKey = sessionJumper;
	}

	/// <summary>
	/// Without SHOW_DEBUG_LOGS defined, every call and its string building are removed at compile
	/// time; with it, output still needs ShowDebugLogs.
	/// </summary>
	[Conditional("SHOW_DEBUG_LOGS")]
	private void DebugLog(string logMsg)
	{
		if (!ShowDebugLogs)
			return;

		UnityEngine.Debug.Log("[GUA-Msg] " + logMsg);
	}

	/// <summary>
	/// Sends three hits under the given category and action, with the install key, session key and
	/// time stamp each as a separate label.
	/// </summary>
	private void LogMessage(string category, string action)
	{
		myGua.sendEventHit(category, action, string.Format("{0}: [{1}]", InstallKeyName, InstallationKey), -1);
		myGua.sendEventHit(category, action, string.Format("{0}: [{1}]", SessionKeyName, SessionKey), -1);
		myGua.sendEventHit(category, action, string.Format("{0}: [{1}]", TimeStampName, TimeStamp), -1);
	}
	#endregion
}
