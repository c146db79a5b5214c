// Stand-in for UnityEngine (engine, renderer): SpriteRenderer, Sprite and CanvasGroup, plain state only, nothing drawn, for running the scripts without Unity.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Sprite() { }

		// Stand-in: a blank placeholder sprite with a name.
		public Sprite(string name)
		{
			this.name = name;
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public int sortingOrder;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}
