// Stand-in for the Unity engine's Material: keeps the colour properties set on it ("_Color" is its main colour).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		Color GetColor(string name)
		{
			Color value;
			return colors.TryGetValue(name, out value) ? value : Color.white;
		}

		public void SetColor(string name, Color value)
		{
			colors[name] = value;
		}
	}
}
