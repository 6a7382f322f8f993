// Stand-in for the Unity engine: UI texts and images, renderers, materials, animations, and the scene namespace.
namespace UnityEngine {
	public class RectTransform {
		public Vector3 localScale = new Vector3 (1, 1, 1);
	}

	public class Material : Object {
	}

	public class Renderer : Component {
		public Material material;
	}

	// Keeps the name of the clip playing.
	public class Animation : Behaviour {
		public string playing;

		public void Play (string clip) {
			playing = clip;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
		public Color color;
	}

	public class Image : Behaviour {
		public RectTransform rectTransform = new RectTransform ();
	}
}

namespace UnityEngine.SceneManagement {
	// Only here so that the namespace exists: src/ names it and uses nothing in it.
	public static class SceneManager {
	}
}
