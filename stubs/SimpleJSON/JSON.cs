// Stand-in for SimpleJSON's JSON class (old JSONClass/JSONData flavour): Parse reads the text through
// System.Text.Json into JSONClass/JSONArray/JSONData nodes, every scalar kept as its string.
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		static readonly JsonDocumentOptions options = new JsonDocumentOptions
		{
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip
		};

		/// <summary>Parses JSON text; blank text gives null, as the old parser did.</summary>
		public static JSONNode Parse(string aJSON)
		{
			if (string.IsNullOrWhiteSpace(aJSON))
				return null;
			using (JsonDocument document = JsonDocument.Parse(aJSON, options))
			{
				return Read(document.RootElement);
			}
		}

		static JSONNode Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					JSONClass obj = new JSONClass();
					foreach (JsonProperty property in element.EnumerateObject())
						obj.Set(property.Name, Read(property.Value));
					return obj;
				case JsonValueKind.Array:
					JSONArray array = new JSONArray();
					foreach (JsonElement item in element.EnumerateArray())
						array.Add(Read(item));
					return array;
				case JsonValueKind.String:
					return new JSONData(element.GetString(), true);
				case JsonValueKind.Null:
					return new JSONData("null", false);
				default:
					// Numbers, true and false keep the text they were written with.
					return new JSONData(element.GetRawText(), false);
			}
		}
	}
}
