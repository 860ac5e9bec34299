// Stand-in for the Cyz (Fox) analytics SDK: reports activation, install, session and events.
// Nothing is sent: trackInstall marks the conversion complete in a file of its own under
// persistentDataPath, kept across starts as the SDK keeps it on the device, and calls
// onTrackComplete on the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Cyz
{
	public class FoxConfig
	{
		public int iOSAppId;
		public string iOSAppKey;
		public string iOSAppSalt;
		public int androidAppId;
		public string androidAppKey;
		public string androidAppSalt;
		public bool isDebug;
	}

	public class FoxTrackOption
	{
		public event EventHandler onTrackComplete;

		internal void Complete()
		{
			if (onTrackComplete != null) onTrackComplete(this, EventArgs.Empty);
		}
	}

	public class FoxEvent
	{
		public string eventName;
		public int ltvId;
		public Dictionary<string, string> parameters = new Dictionary<string, string>();

		public FoxEvent(string eventName)
		{
			this.eventName = eventName;
		}

		public FoxEvent(string eventName, int ltvId)
		{
			this.eventName = eventName;
			this.ltvId = ltvId;
		}

		public void addParam(string key, string value)
		{
			parameters[key] = value;
		}
	}

	public static class Fox
	{
		static string ConversionFile { get { return Path.Combine(Application.persistentDataPath, "fox_conversion"); } }

		public static void activate(FoxConfig conf)
		{
			Engine.Report("[fox] activate debug=" + conf.isDebug);
		}

		public static bool isConversionCompleted()
		{
			return File.Exists(ConversionFile);
		}

		public static void trackInstall(FoxTrackOption option)
		{
			File.WriteAllText(ConversionFile, "");
			Engine.Report("[fox] trackInstall");
			NativePluginHost.Later(() => {
				Engine.Report("[fox] onTrackComplete");
				option.Complete();
			});
		}

		public static void trackSession()
		{
			Engine.Report("[fox] trackSession");
		}

		public static void trackEvent(FoxEvent e)
		{
			var line = "[fox] trackEvent " + e.eventName;
			if (e.ltvId != 0) line += " ltv=" + e.ltvId;
			foreach (var p in e.parameters) line += " " + p.Key + "=" + p.Value;
			Engine.Report(line);
		}
	}
}
