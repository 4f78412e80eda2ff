// Stand-in for the Unity engine's Camera: held settings and a pinhole projection from the
// transform, the vertical field of view and the screen size.
using System;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public float nearClipPlane { get; set; } = 0.3f;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);

		/// <summary>The first active and enabled camera tagged MainCamera.</summary>
		public static Camera main => Engine.FindObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

		float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		static float Aspect => (float)Screen.width / Math.Max(1, Screen.height);

		/// <summary>From the near plane through viewport (x, y), both 0..1 across the view.</summary>
		public Ray ViewportPointToRay(Vector3 p)
		{
			var local = new Vector3((2 * p.x - 1) * TanHalf * Aspect, (2 * p.y - 1) * TanHalf, 1);
			Vector3 dir = transform.rotation * local;
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}
		public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		/// <summary>Pixels from the bottom left; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			float vx = l.x / (z * TanHalf * Aspect) / 2 + 0.5f, vy = l.y / (z * TanHalf) / 2 + 0.5f;
			return new Vector3(vx * Screen.width, vy * Screen.height, l.z);
		}
	}
}
