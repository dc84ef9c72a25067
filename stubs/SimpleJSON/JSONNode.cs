// Stand-in for SimpleJSON's JSONNode: the base of every node. Missing keys and rows read as a placeholder
// (JSONLazyCreator) that equals null; the As* readers parse the node's string value (0/false on failure).
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public class JSONNode
	{
		/// <summary>
		/// On a plain node, both indexers here give the placeholder, which equals null and can be
		/// indexed again without throwing; in SimpleJSON the base node's indexers give null itself.
		/// </summary>
		public virtual JSONNode this[string aKey]
		{
			get { return new JSONLazyCreator(); }
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return new JSONLazyCreator(); }
		}

		public virtual int Count
		{
			get { return 0; }
		}

		public virtual string Value
		{
			get { return ""; }
		}

		public virtual IEnumerable<JSONNode> Childs
		{
			get { yield break; }
		}

		public virtual int AsInt
		{
			get
			{
				int v;
				return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
			}
		}

		public virtual float AsFloat
		{
			get
			{
				float v;
				return float.TryParse(Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out v) ? v : 0f;
			}
		}

		public virtual double AsDouble
		{
			get
			{
				double v;
				return double.TryParse(Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out v) ? v : 0.0;
			}
		}

		public virtual bool AsBool
		{
			get
			{
				bool v;
				return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value);
			}
		}

		public virtual JSONArray AsArray
		{
			get { return this as JSONArray; }
		}

		public virtual JSONClass AsObject
		{
			get { return this as JSONClass; }
		}

		/// <summary>The node as JSON text.</summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal virtual void Write(StringBuilder sb)
		{
			sb.Append("null");
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}

		public static implicit operator string(JSONNode d)
		{
			return d == null ? null : d.Value;
		}

		public static bool operator ==(JSONNode a, object b)
		{
			bool aNull = ReferenceEquals(a, null) || a is JSONLazyCreator;
			bool bNull = ReferenceEquals(b, null) || b is JSONLazyCreator;
			if (aNull && bNull)
				return true;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return ReferenceEquals(this, obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
