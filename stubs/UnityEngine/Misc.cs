// Stand-in for the Unity engine's smaller services: QualitySettings, RenderSettings, DynamicGI,
// Caching (a folder under the data path), TouchScreenKeyboard and LayerMask.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>The project's quality levels, by index.</summary>
	public static class QualitySettings
	{
		static int level = 1;
		public static string[] names => new[] { "Simple", "Basic", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Mathf.Clamp(index, 0, names.Length - 1);
		internal static void Reset() => level = 1;
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
		internal static void Reset() => skybox = null;
	}

	public static class DynamicGI
	{
		/// <summary>How many times the environment lighting was recomputed.</summary>
		internal static int updates;
		public static void UpdateEnvironment() => updates++;
	}

	/// <summary>The asset-bundle cache: one file per url and version in persistentDataPath/Cache.</summary>
	public static class Caching
	{
		internal static string Folder => Path.Combine(Application.persistentDataPath, "Cache");
		internal static string PathFor(string url, int version) => Path.Combine(Folder, Uri.EscapeDataString(url) + "@" + version);
		public static bool ready => true;
		public static bool IsVersionCached(string url, int version) => File.Exists(PathFor(url, version));
		public static bool CleanCache()
		{
			if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
			return true;
		}
	}

	public static class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }
		internal static void Reset() => hideInput = false;
	}

	/// <summary>Unity's built-in layers and the project's own.</summary>
	public struct LayerMask
	{
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Selectable Object" };
		public static int NameToLayer(string name) => string.IsNullOrEmpty(name) ? -1 : Array.IndexOf(layers, name);
	}

	/// <summary>Puts the static state of these stand-ins back to a fresh start (called by Engine.Reset).</summary>
	internal static class StandInState
	{
		internal static void Reset()
		{
			Physics.Reset();
			VR.VRSettings.Reset();
			VR.InputTracking.recenters = 0;
			QualitySettings.Reset();
			RenderSettings.Reset();
			DynamicGI.updates = 0;
			TouchScreenKeyboard.Reset();
			Networking.NetworkManager.Reset();
			Networking.NetworkDiscovery.Reset();
		}
	}
}
