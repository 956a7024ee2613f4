// Stands in for Unity 5's UI components (UnityEngine.UI): they keep their colour, sprite, text and value; nothing is drawn.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		Color _color = Color.white;

		public virtual Color color { get { return _color; } set { _color = value; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }

		public void SetNativeSize()
		{
			// stand-in sprites have no pixel size, so the rect keeps its size
		}
	}

	public class Text : MaskableGraphic
	{
		public virtual string text { get; set; } = "";
	}

	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		public virtual float value { get; set; }
	}
}
