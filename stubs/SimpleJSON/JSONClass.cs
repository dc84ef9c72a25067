// Stand-in for SimpleJSON's JSONClass: a JSON object, nodes by key in the order read; a missing key reads
// as the missing-node placeholder; foreach gives KeyValuePair<string, JSONNode> entries.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
	public class JSONClass : JSONNode, IEnumerable
	{
		readonly Dictionary<string, JSONNode> dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				return aKey != null && dict.TryGetValue(aKey, out node) ? node : new JSONLazyCreator();
			}
		}

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= dict.Count)
					return new JSONLazyCreator();
				return dict.ElementAt(aIndex).Value;
			}
		}

		public override int Count
		{
			get { return dict.Count; }
		}

		public override IEnumerable<JSONNode> Childs
		{
			get { return dict.Values; }
		}

		/// <summary>Stores a node under a key; a repeated key keeps the last value.</summary>
		internal void Set(string aKey, JSONNode aItem)
		{
			dict[aKey] = aItem;
		}

		public IEnumerator GetEnumerator()
		{
			return dict.GetEnumerator();
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, JSONNode> pair in dict)
			{
				if (!first)
					sb.Append(',');
				first = false;
				WriteString(sb, pair.Key);
				sb.Append(':');
				pair.Value.Write(sb);
			}
			sb.Append('}');
		}
	}
}
