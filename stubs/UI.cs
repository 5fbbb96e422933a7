// Stand-in for Unity's UI, events and pointer events (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): values and their change events; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public class UnityEvent {
		readonly List<Action> calls = new List<Action>();

		public void AddListener(Action call) => calls.Add(call);
		public void RemoveAllListeners() => calls.Clear();
		public void Invoke() => calls.ToList().ForEach(call => call());
	}

	public class UnityEvent<T> {
		readonly List<Action<T>> calls = new List<Action<T>>();

		public void AddListener(Action<T> call) => calls.Add(call);
		public void Invoke(T value) => calls.ToList().ForEach(call => call(value));
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Color color = Color.white;
	}

	public class Button : Behaviour {
		public UnityEvent onClick = new UnityEvent();
	}

	/// <summary>A new value, held within minValue and maxValue, fires onValueChanged.</summary>
	public class Slider : Behaviour {
		public float minValue, maxValue = 1;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		float current;

		public float value {
			get => current;
			set {
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == current) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class Dropdown : Behaviour {
		public UnityEvent<int> onValueChanged = new UnityEvent<int>();
		int current;

		public int value {
			get => current;
			set {
				// There is no clamping here, whereas Unity's Dropdown clamps the value to the
				// range of its options.
				if (value == current) return;
				current = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	/// <summary>Turning a toggle on turns the others of its group off.</summary>
	public class Toggle : Behaviour {
		public ToggleGroup group;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		bool on;

		public bool isOn {
			get => on;
			set {
				if (value == on) return;
				on = value;
				if (on && group != null) {
					foreach (Toggle other in group.Toggles().Where(t => t != this)) other.isOn = false;
				}
				onValueChanged.Invoke(on);
			}
		}
	}

	public class ToggleGroup : Behaviour {
		internal IEnumerable<Toggle> Toggles() {
			return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Toggle>()).Where(t => t != null && t.group == this).ToList();
		}

		public IEnumerable<Toggle> ActiveToggles() => Toggles().Where(t => t.isOn);
		public bool AnyTogglesOn() => ActiveToggles().Any();
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {
		public Vector2 position;
	}

	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IDragHandler {
		void OnDrag(PointerEventData eventData);
	}
}
