// Stand-in for the Unity engine's WWWForm: form fields for a web request (kept; no request is ever sent).
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public void AddField(string fieldName, string value)
		{
			fields[fieldName] = value;
		}

		public void AddField(string fieldName, int i)
		{
			fields[fieldName] = i.ToString();
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			fields[fieldName] = contents;
		}
	}
}
