// Stand-in for the Unity engine's Animator: no animation plays here, but it keeps its state: Play/CrossFade move a
// layer to the named state at once (its nameHash is that of "Base.<state>" on layer 0, "Layer<n>.<state>" on
// others), integer parameters and speed are stored; StringToHash is a CRC-32 of the name. A state's clip has no
// length here, so the animation events that a view gives its clips ("State>Method", in the order given) fire on the
// frame after the state is entered ("State>Method@S": S seconds after), on the first component that has that method
// of the object, or else of its nearest parent (a blank Animator field is a child of the object that holds it, where a
// scene has that object's own); entering another state drops the events of the one before that are still to come.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<int, string> currentStates = new Dictionary<int, string>();
		readonly Dictionary<string, int> integers = new Dictionary<string, int>();

		[SerializeField]
		string[] m_Events = new string[0];
		readonly List<KeyValuePair<MonoBehaviour, string>> queued = new List<KeyValuePair<MonoBehaviour, string>>();

		public float speed { get; set; } = 1f;

		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			currentStates[layer < 0 ? 0 : layer] = stateName;
			foreach (KeyValuePair<MonoBehaviour, string> e in queued)
				PlayerLoop.CancelInvoke(e.Key, e.Value);
			queued.Clear();
			foreach (string e in m_Events)
				if (e.StartsWith(stateName + ">"))
				{
					string[] call = e.Substring(stateName.Length + 1).Split('@');
					MonoBehaviour owner = null;
					for (Transform t = transform; t != null && owner == null; t = t.parent)
						owner = System.Array.Find(t.gameObject.GetComponents<MonoBehaviour>(), b => Messages.Find(b.GetType(), call[0], 0) != null);
					if (owner == null)
						continue;
					PlayerLoop.AddInvoke(owner, call[0], call.Length > 1 ? float.Parse(call[1], CultureInfo.InvariantCulture) : 0f, 0f);
					queued.Add(new KeyValuePair<MonoBehaviour, string>(owner, call[0]));
				}
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration)
		{
			Play(stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			string state;
			if (!currentStates.TryGetValue(layerIndex, out state))
				return new AnimatorStateInfo(0);
			if (!state.Contains("."))
				state = (layerIndex == 0 ? "Base" : "Layer" + layerIndex) + "." + state;
			return new AnimatorStateInfo(StringToHash(state));
		}

		public void SetInteger(string name, int value)
		{
			integers[name] = value;
		}

		public int GetInteger(string name)
		{
			int value;
			integers.TryGetValue(name, out value);
			return value;
		}

		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}
	}
}
