// Stand-in for UnityEngine (engine): Camera with orthographic conversions, and Screen, plain, for running the scripts without Unity.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	// An orthographic view centred on transform.position, orthographicSize world units from the centre to the top.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		// The first active, enabled camera on an object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (var go in Engine.SceneObjects()) {
					if (go.activeInHierarchy && go.CompareTag("MainCamera")) {
						var cam = go.GetComponent<Camera>();
						if (cam != null && cam.enabled) {
							return cam;
						}
					}
				}
				return null;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var c = transform.position;
			float h = orthographicSize, w = orthographicSize * aspect;
			return new Vector3((position.x - c.x + w) / (2f * w), (position.y - c.y + h) / (2f * h), position.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			var c = transform.position;
			float h = orthographicSize, w = orthographicSize * aspect;
			return new Vector3(c.x - w + position.x * 2f * w, c.y - h + position.y * 2f * h, c.z + position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}
	}
}
