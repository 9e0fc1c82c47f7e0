// Stand-in for the Unity engine (UnityEngine): not the engine, a plain replacement that lets the
// game's scripts run in a console host. Camera: perspective projection from the fixed screen into
// the world; nothing is rendered.
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The screen point (px, py) at distance z in front of the camera, in camera space
		/// (x right, y up, z forward); the field of view is vertical.</summary>
		Vector3 ScreenToCamera(Vector3 p, float z)
		{
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3((2f * p.x / Screen.width - 1f) * t * aspect * z, (2f * p.y / Screen.height - 1f) * t * z, z);
		}
		Vector3 ToWorld(Vector3 c) { return transform.position + transform.rotation * c; }

		/// <summary>From the near plane through the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ToWorld(ScreenToCamera(position, nearClipPlane));
			return new Ray(near, ToWorld(ScreenToCamera(position, nearClipPlane + 1f)) - near);
		}
		/// <summary>position.z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ToWorld(ScreenToCamera(position, position.z)); }
	}
}
