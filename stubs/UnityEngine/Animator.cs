// Stand-in for Unity's UnityEngine Animator: keeps its parameters; the current state is set by the host (SetState).
using System.Collections.Generic;

namespace UnityEngine {
	public struct AnimatorStateInfo {
		public int nameHash { get; private set; }
		public float length { get; private set; }

		internal AnimatorStateInfo(int nameHash, float length) {
			this.nameHash = nameHash;
			this.length = length;
		}
	}

	public class Animator : Behaviour {
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		int stateHash;
		float stateLength = 1f;

		// Triggers are kept as bools that stay set: nothing here consumes them.
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }

		public bool GetBool(string name) {
			object v;
			return parameters.TryGetValue(name, out v) && v is bool && (bool)v;
		}

		public int GetInteger(string name) {
			object v;
			return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return new AnimatorStateInfo(stateHash, stateLength);
		}

		// Host side: says which state the animator is in.
		public void SetState(string stateName, float length) {
			stateHash = StringToHash(stateName);
			stateLength = length;
		}

		// 32-bit FNV-1a over the string's UTF-16 code units.
		public static int StringToHash(string name) {
			unchecked {
				uint h = 2166136261;
				foreach (char c in name) {
					h ^= c;
					h *= 16777619;
				}
				return (int)h;
			}
		}

		internal override void OnCloned() {
			parameters = new Dictionary<string, object>(parameters);
		}
	}
}
