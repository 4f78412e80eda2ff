// Stand-in for Unity Standard Assets' CrossPlatformInput: with no on-screen joystick registered,
// its axes are the engine's input axes.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		public static float GetAxis(string name) => Input.GetAxis(name);
	}
}
