/*
 * Singleton holding a country code that defaults to US until one of two receivers sets it. Each
 * receiver marks CountryCodeFound and calls CountryCodeReceivedCallback.
 */
using UnityEngine;

using CalviNor;

public class GetCountryCodeBridge : Singleton<GetCountryCodeBridge> {
	public bool CountryCodeFound = false;
	public string countryCode = "US";
	public MethodVoid CountryCodeReceivedCallback;

	protected GetCountryCodeBridge(){
		
	}

	public void GetCountryCode(MethodVoid callback = null){
		
		// Here the method only logs and closes the loading popup, and no code is received.
		Debug.Log ("get country code");

		Debug.Log ("[GetCountryCodeBridge]  Not supported in editor && Only support on iOS");
		PopupManager.CloseLoadingPopup(true);
	}

	protected void GetDeivceLocale(string code)
	{
		// Both receivers have the same effect. CountryCodeReceivedCallback must already be
		// assigned when a code arrives for it to fire.
		Debug.Log("use locale in device as country code: " + code);

		countryCode = code;

		CountryCodeFound = true;

		if(CountryCodeReceivedCallback != null){
			CountryCodeReceivedCallback();
		}
	}

	protected void CountryCodeReceived(string code)
	{
		Debug.Log("country code received: " + code);
		CountryCodeFound = true;
		countryCode = code;

		if(CountryCodeReceivedCallback != null)
		{
			CountryCodeReceivedCallback();
		}
	}
}
