// Stands in for Unity's Application, Time, PlayerPrefs (in memory), Debug (stderr), SystemInfo, Input and attributes.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public enum KeyCode { Escape = 27 }

	public static class Application
	{
		internal static bool quitting;
		public static string version = "1.0.0";
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate = -1;
		public static bool runInBackground;

		public static void OpenURL(string url) { Console.Error.WriteLine("OpenURL: " + url); }

		/// <summary>
		/// Only sets the flag Engine.Run stops on; Unity's Quit shuts the running player down.
		/// </summary>
		public static void Quit() { quitting = true; }
	}

	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime;
		public static float timeScale = 1f;
		public static int frameCount;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }

		public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out string v) ? v : defaultValue; }

		public static void SetInt(string key, int value) { prefs[key] = value.ToString(); }

		public static void SetString(string key, string value) { prefs[key] = value; }

		/// <summary>
		/// Writes nothing anywhere here, where Unity's Save flushes the prefs to disk.
		/// </summary>
		public static void Save() { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }

		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }

		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }

		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class Input
	{
		internal static KeyCode? up;

		/// <summary>
		/// True only for the key Engine.KeyUp set, for one frame; Unity reads the real keyboard.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return up == key; }
	}

	public struct NetworkPlayer
	{
		public string ipAddress
		{
			get
			{
				foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
					if (n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
						foreach (UnicastIPAddressInformation a in n.GetIPProperties().UnicastAddresses)
							if (a.Address.AddressFamily == AddressFamily.InterNetwork) return a.Address.ToString();
				return "127.0.0.1";
			}
		}
	}

	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}

	public static class LayerMask
	{
		static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		/// <summary>
		/// Only these built-in names resolve; a layer a project defines gives -1 here.
		/// </summary>
		public static int NameToLayer(string layerName) { return Array.IndexOf(builtin, layerName); }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
