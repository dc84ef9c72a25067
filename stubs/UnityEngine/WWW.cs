// Stand-in for the Unity engine's WWW: a web request on a device that is offline. It makes no connection and is
// done at once with an error (text "", no bytes, no texture). EscapeURL/UnEscapeURL escape for real.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		/// <summary>
		/// The url, and the form, post data and headers of the other constructors, are ignored;
		/// Unity's WWW starts a request with them.
		/// </summary>
		public WWW(string url)
		{
		}

		public WWW(string url, WWWForm form) : this(url)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url)
		{
		}

		public bool isDone { get { return true; } }

		public string error { get { return "Cannot resolve destination host"; } }

		public string text { get { return ""; } }

		public byte[] bytes { get { return new byte[0]; } }

		public Texture2D texture { get { return null; } }

		public void LoadImageIntoTexture(Texture2D texture)
		{
		}

		public void Dispose()
		{
		}

		public static string EscapeURL(string s)
		{
			return EscapeURL(s, Encoding.UTF8);
		}

		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null)
				return null;
			var sb = new StringBuilder();
			foreach (byte b in e.GetBytes(s))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.*".IndexOf(c) >= 0)
					sb.Append(c);
				else if (c == ' ')
					sb.Append('+');
				else
					sb.Append('%').Append(b.ToString("x2"));
			}
			return sb.ToString();
		}

		public static string UnEscapeURL(string s)
		{
			return UnEscapeURL(s, Encoding.UTF8);
		}

		public static string UnEscapeURL(string s, Encoding e)
		{
			if (s == null)
				return null;
			var bytes = new List<byte>();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '+')
					bytes.Add((byte)' ');
				else if (c == '%' && i + 2 < s.Length && Uri.IsHexDigit(s[i + 1]) && Uri.IsHexDigit(s[i + 2]))
				{
					bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16));
					i += 2;
				}
				else
					bytes.AddRange(e.GetBytes(c.ToString()));
			}
			return e.GetString(bytes.ToArray());
		}
	}
}
