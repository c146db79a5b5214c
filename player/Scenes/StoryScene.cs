// The Story scene as the Unity project holds it: the story controller with its background, left and right
// images, the message and name boxes whose texts follow their colour, the arrow, the tap area and the skip button.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
	public static partial class Game
	{
		static partial void AddStory()
		{
			Engine.RegisterScene("Story", BuildStory);
		}

		static void BuildStory()
		{
			var canvas = Node("Canvas");
			var story = canvas.AddComponent<StorySceneController>();
			story.background = Hidden(Picture("Background", canvas));
			story.left = Hidden(Picture("Left", canvas));
			story.right = Hidden(Picture("Right", canvas));
			var message = Hidden(Picture("MessageBox", canvas));
			var name = Hidden(Picture("NameBox", canvas));
			story.textImageList = new List<Image> { message, name };
			story.messageText = Follow(Label("Message", message.gameObject), message);
			story.nameText = Follow(Label("Name", name.gameObject), name);
			story.arrow = Node("Arrow", message.gameObject, false);
			Button("TapArea", canvas, story, "OnTextNext");
			Button("Skip", canvas, story, "OnSkip");
		}

		/// <summary>
		/// An image that the story shows by its commands: clear until then.
		/// </summary>
		static Image Hidden(Image image)
		{
			image.color = new Color(1f, 1f, 1f, 0f);
			return image;
		}

		static Text Follow(Text text, Image image)
		{
			text.gameObject.AddComponent<SetParentColor>().image = image;
			return text;
		}
	}
}
