// Stand-in for the Unity engine's ToggleGroup: of its toggles at most one is on, and once one is on, one stays on.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ToggleGroup : UIBehaviour
	{
		readonly List<Toggle> toggles = new List<Toggle>();

		internal void RegisterToggle(Toggle toggle)
		{
			if (!toggles.Contains(toggle))
				toggles.Add(toggle);
		}

		internal void UnregisterToggle(Toggle toggle)
		{
			toggles.Remove(toggle);
		}

		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in toggles.ToArray())
			{
				if (other != toggle)
					other.isOn = false;
			}
		}

		internal bool AnyTogglesOn()
		{
			return toggles.Exists(t => t.isOn);
		}
	}
}
