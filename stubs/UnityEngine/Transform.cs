// Stand-in for Unity's Transform and RectTransform: positions add up the parents' (rotation is left out of positions).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Vector3 localEuler;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true) {
			Vector3 world = position;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			// Only the world position is kept; Unity, with worldPositionStays, also keeps world
			// rotation and scale by changing the local ones.
			if (worldPositionStays)
				position = world;
		}

		public Vector3 position {
			get {
				if (parentTransform == null)
					return localPosition;
				Vector3 s = parentTransform.lossyScale;
				return parentTransform.position + new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
			}
			set {
				if (parentTransform == null) {
					localPosition = value;
					return;
				}
				Vector3 s = parentTransform.lossyScale, d = value - parentTransform.position;
				localPosition = new Vector3(Divide(d.x, s.x), Divide(d.y, s.y), Divide(d.z, s.z));
			}
		}

		static float Divide(float a, float b) {
			return b == 0 ? 0 : a / b;
		}

		public Vector3 lossyScale {
			get {
				if (parentTransform == null)
					return localScale;
				Vector3 s = parentTransform.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		static float Wrap(float angle) {
			angle %= 360f;
			return angle < 0 ? angle + 360f : angle;
		}

		public Vector3 localEulerAngles {
			get { return new Vector3(Wrap(localEuler.x), Wrap(localEuler.y), Wrap(localEuler.z)); }
			set { localEuler = value; }
		}

		public Vector3 eulerAngles {
			// Angles are added axis by axis and the sum is not wrapped into 0..360; Unity composes
			// the rotations and wraps each angle.
			get { return parentTransform == null ? localEulerAngles : localEulerAngles + parentTransform.eulerAngles; }
			set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		public Quaternion localRotation {
			get { return Quaternion.Euler(localEuler); }
			set { localEuler = value.eulerAngles; }
		}

		public void Rotate(Vector3 euler) {
			localEuler += euler;
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) {
			return children[index];
		}

		public Transform FindChild(string path) {
			Transform t = this;
			foreach (string part in path.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.gameObject.name == part)) == null)
					return null;
			return t;
		}

		public Transform Find(string path) {
			return FindChild(path);
		}
	}

	public class RectTransform : Transform {
		public enum Axis { Horizontal, Vertical }
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size) {
			if (axis == Axis.Horizontal)
				sizeDelta.x = size;
			else
				sizeDelta.y = size;
		}
	}
}
