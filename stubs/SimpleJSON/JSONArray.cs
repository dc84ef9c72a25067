// Stand-in for SimpleJSON's JSONArray: an ordered list of nodes; foreach gives the elements, a row out of
// range reads as the missing-node placeholder.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONArray : JSONNode, IEnumerable
	{
		readonly List<JSONNode> list = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get
			{
				if (aIndex < 0 || aIndex >= list.Count)
					return new JSONLazyCreator();
				return list[aIndex];
			}
		}

		public override int Count
		{
			get { return list.Count; }
		}

		public override IEnumerable<JSONNode> Childs
		{
			get { return list; }
		}

		internal void Add(JSONNode aItem)
		{
			list.Add(aItem);
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				list[i].Write(sb);
			}
			sb.Append(']');
		}
	}
}
