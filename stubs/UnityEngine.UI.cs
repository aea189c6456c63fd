// Stand-in for the Unity UI components that the scripts use (Text, Slider, Button), and one type so
// that the UnityEngine.EventSystems namespace of DragHandler's using exists.
namespace UnityEngine.UI
{
	public class Text : Component { public string text; }
	public class Slider : Component { public float value; }
	public class Button : Component { }
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Component { }
}
