// Stand-in for Unity's UI (namespace UnityEngine.UI), not Unity itself: the members that the game's scripts call.
using System.Linq;

namespace UnityEngine.UI {

	/// <summary>
	/// Its RectTransform grows to the height of its lines, as a content size fitter would: 20 pixels a line of
	/// up to 40 characters.
	/// </summary>
	public class Text : Component {
		string content = string.Empty;

		public string text
		{
			get { return content; }
			set
			{
				content = value ?? string.Empty;
				var rect = (RectTransform)transform;
				rect.sizeDelta = new Vector2(rect.sizeDelta.x, 20 * content.Split('\n').Sum(line => 1 + line.Length / 40));
			}
		}
	}

	public class Image : Component {
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Button : Component {
		public bool interactable = true;
	}

	public class Scrollbar : Component {
		public float value;
	}

	public class ScrollRect : Component {
		public Scrollbar verticalScrollbar;
	}
}
