/// <summary>
/// Holds compile-time constants: the app version, keys for ad, analytics and billing services, a
/// store search URI, a privacy policy address and a premium-spin identifier. Because each is a
/// public const string, its value is compiled into any code that reads it.
/// </summary>
public class PluginSetting
{
	// ---------
	// AdProject
	// ---------	
	public const string AppVersion = "1.0";

	// ----------
	// AdColony
	// ----------
    public const string AdColonyAppId    = "YOUR_ADCOLONY_APP_ID";
    public const string ZoneString       = "YOUR_ADCOLONY_ZONE_ID";

	// -------
	// Flurry
	// -------
	public const string FlurryAPIKey = "YOUR_FLURRY_API_KEY";

	// -------
	// AdProject Ex URL
	// -------
	public const string MoreApp = "market://search?q=pub:Pelmevel+Brands";

	// -------
	// Chartboost
	// -------
	public const string ChartBoostAppId = "YOUR_CHARTBOOST_APP_ID";
	
	public const string ChartBoostAppSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";

	public const string GoogleIABKey = "YOUR_GOOGLE_IAB_PUBLIC_KEY";


	public const string PrivacyPolicy = "http://policy.pelmevelbrands.example/privacy-policy/";

	public const string PremiumSpin = "premiumspin";
}
