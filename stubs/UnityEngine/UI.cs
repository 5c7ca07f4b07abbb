// Stand-in for the engine's UI (not the engine itself): texts, buttons and images with nothing drawn.
namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Button : Behaviour {
	}

	public class Image : Behaviour {
		public Transform rectTransform {
			get { return transform; }
		}
	}
}
