// Stand-in for the Unity engine's TextAsset: a text file loaded through Resources.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data = new byte[0];

		public TextAsset()
		{
		}

		internal TextAsset(byte[] data)
		{
			this.data = data;
		}

		public string text { get { return Encoding.UTF8.GetString(data); } }

		public byte[] bytes { get { return data; } }
	}
}
