// Stand-in for the Branch deep-linking SDK (global namespace): Branch, BranchUniversalObject and
// BranchLinkProperties. The service isn't here: every callback answers with an error.
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// Every method of this stub calls back at once, inside the call, with nulls and the error text;
/// the real SDK answers later, from its native side, with link data on success.
/// </summary>
public static class Branch
{
	private const string Unavailable = "Branch service unavailable";

	public delegate void BranchCallbackWithBranchUniversalObject(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string error);

	public delegate void BranchCallbackWithParams(Dictionary<string, object> parameters, string error);

	public delegate void BranchCallbackWithUrl(string url, string error);

	public static void initSession(BranchCallbackWithBranchUniversalObject callback)
	{
		callback(null, null, Unavailable);
	}

	public static void shareLink(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, string message, BranchCallbackWithParams callback)
	{
		callback(null, Unavailable);
	}

	public static void getShortURL(BranchUniversalObject universalObject, BranchLinkProperties linkProperties, BranchCallbackWithUrl callback)
	{
		callback(null, Unavailable);
	}
}

public class BranchUniversalObject
{
	public string canonicalIdentifier = string.Empty;
	public string title = string.Empty;
	public string contentDescription = string.Empty;
	public Dictionary<string, string> metadata = new Dictionary<string, string>();

	public string ToJsonString()
	{
		return JsonSerializer.Serialize(new Dictionary<string, object> {
			{ "$canonical_identifier", canonicalIdentifier },
			{ "$og_title", title },
			{ "$og_description", contentDescription },
			{ "metadata", metadata }
		});
	}
}

public class BranchLinkProperties
{
	public string feature = string.Empty;
	public string channel = string.Empty;
	public Dictionary<string, string> controlParams = new Dictionary<string, string>();

	public string ToJsonString()
	{
		return JsonSerializer.Serialize(new Dictionary<string, object> {
			{ "~feature", feature },
			{ "~channel", channel },
			{ "control_params", controlParams }
		});
	}
}
