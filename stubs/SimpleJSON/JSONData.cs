// Stand-in for SimpleJSON's JSONData: a scalar (string, number, bool or null), stored as its string.
using System.Text;

namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		readonly string data;
		// Whether the value was a JSON string (written back quoted) rather than a number, bool or null.
		readonly bool quoted;

		public JSONData(string aData, bool aQuoted = true)
		{
			data = aData;
			quoted = aQuoted;
		}

		public override string Value
		{
			get { return data; }
		}

		internal override void Write(StringBuilder sb)
		{
			if (quoted)
				WriteString(sb, data);
			else
				sb.Append(data);
		}
	}
}
