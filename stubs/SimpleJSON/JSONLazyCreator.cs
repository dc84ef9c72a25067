// Stand-in for SimpleJSON's JSONLazyCreator: what a missing key or row reads as. It equals null, converts to a
// null string, reads 0/false, and AsArray/AsObject give new empty containers.
using System.Text;

namespace SimpleJSON
{
	public class JSONLazyCreator : JSONNode
	{
		public override JSONArray AsArray
		{
			get { return new JSONArray(); }
		}

		public override JSONClass AsObject
		{
			get { return new JSONClass(); }
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append("null");
		}
	}
}
