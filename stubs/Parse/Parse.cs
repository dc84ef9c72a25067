// Stand-in for the Parse SDK (namespace Parse): ParseObject, ParseQuery and ParseInstallation. The
// backend isn't here: a query answers a completed task with no results.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static ParseQuery<ParseObject> GetQuery(string className)
		{
			return new ParseQuery<ParseObject>();
		}

		public T Get<T>(string key)
		{
			return (T)values[key];
		}
	}

	public class ParseInstallation : ParseObject
	{
	}

	public class ParseQuery<T> where T : ParseObject
	{
		public ParseQuery<T> WhereExists(string key)
		{
			return this;
		}

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			return this;
		}

		public Task<IEnumerable<T>> FindAsync()
		{
			return Task.FromResult<IEnumerable<T>>(new List<T>());
		}
	}
}
