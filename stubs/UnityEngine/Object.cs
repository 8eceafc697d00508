// Stand-in for Unity's UnityEngine.Object and the scripting attributes: plain, no native side.
using System;

namespace UnityEngine {

	public class Object {
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }
		internal bool destroyed;

		public static implicit operator bool(Object o) {
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			bool aNull = !a, bNull = !b;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return o is Object other ? this == other : o == null && !this;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return name;
		}

		public static void Destroy(Object o) {
			Destroy(o, 0);
		}

		public static void Destroy(Object o, float t) {
			if (o)
				Engine.destroyQueue.Add(new Engine.PendingDestroy { target = o, time = Time.time + t });
		}

		public static Object Instantiate(Object original) {
			if (original is GameObject go)
				return Engine.Clone(go);
			if (original is Component c)
				return Engine.Clone(c.gameObject).GetComponent(c.GetType());
			// Any other object, such as a Material, comes back as the same instance in this stub,
			// unlike Unity, which returns a copy.
			return original;
		}

		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o as GameObject ?? (o as Component)?.gameObject;
			if (go != null)
				go.persistent = true;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }
}
