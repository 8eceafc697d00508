// Stand-in for Unity's UI system (UnityEngine.UI, UnityEngine.Events): components as data, events that call their listeners.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();

	public class UnityEvent {
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke() {
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour {
		public Color color { get; set; } = Color.white;
	}

	public class Image : Graphic {
		public Sprite sprite { get; set; }
	}

	public class Text : Graphic {
		public string text { get; set; } = "";
	}

	// Nothing raycasts here: the host side clicks a button by invoking its onClick.
	public class Button : MonoBehaviour {
		public class ButtonClickedEvent : UnityEvent {}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		// Listeners added from code are not copied to a clone, as in Unity.
		internal override void OnCloned() {
			base.OnCloned();
			onClick = new ButtonClickedEvent();
		}
	}

	public class ScrollRect : MonoBehaviour {
	}

	public class GraphicRaycaster : MonoBehaviour {
	}
}
