// Stand-in for UnityEngine (engine UI): RectOffset and RectTransformUtility, plain, for running the scripts without Unity.
namespace UnityEngine
{
	[System.Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
	}

	public static class RectTransformUtility
	{
		// The rect's screen area taken as its rect placed at the transform's position (no camera, no rotation or scale).
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			var r = rect.rect;
			var p = rect.position;
			float x = screenPoint.x - p.x, y = screenPoint.y - p.y;
			return x >= r.x && x <= r.x + r.width && y >= r.y && y <= r.y + r.height;
		}
	}
}
