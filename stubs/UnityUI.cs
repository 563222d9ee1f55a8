// Stand-in for Unity's UI components (UnityEngine.UI Text, Image, Slider): they keep what the scripts set.
namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Color color = Color.white;
		public float fillAmount = 1f;
	}

	public class Slider : Behaviour {
		public float value;
	}
}
