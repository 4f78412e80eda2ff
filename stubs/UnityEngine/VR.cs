// Stand-in for the Unity engine's VR settings (UnityEngine.VR, and UnityEngine.XR on the same state):
// a device named by LoadDeviceByName is loaded at the end of the frame, and only a loaded device can be enabled.
namespace UnityEngine.VR
{
	public static class VRSettings
	{
		static bool on;
		public static string loadedDeviceName { get; private set; } = "";
		static bool DeviceLoaded => loadedDeviceName != "" && loadedDeviceName != "None";
		public static bool enabled { get => on; set => on = value && DeviceLoaded; }
		public static void LoadDeviceByName(string deviceName) => Engine.endOfFrame.Add(() =>
		{
			loadedDeviceName = deviceName ?? "";
			on = DeviceLoaded;
		});
		internal static void Reset() { on = false; loadedDeviceName = ""; }
	}

	public static class InputTracking
	{
		/// <summary>How many times the head pose was recentered.</summary>
		internal static int recenters;
		public static void Recenter() => recenters++;
	}
}

namespace UnityEngine.XR
{
	public static class XRSettings
	{
		public static bool enabled { get => VR.VRSettings.enabled; set => VR.VRSettings.enabled = value; }
		public static string loadedDeviceName => VR.VRSettings.loadedDeviceName;
	}
}
