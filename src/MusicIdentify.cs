/*
 * Sends one song-lookup query at a time to the getjamn query_song endpoint. It hands the outcome
 * to a callback as a Hashtable with isSuccess and result keys. The static SendMusicIdentifyRequest
 * forwards to the instance set in Awake, and SendRequest builds the query string. The Send
 * coroutine performs the GET and reports either the error text or the response body.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicIdentify: MonoBehaviour
{
	private static MusicIdentify instance;
	
	private const string apiKey = "YOUR_JAMN_API_KEY";
	
	private const string url = "https://playerapi.getjamn.com/v1/query_song?";
	
	private const string errorMessageRequesting = "Request is not yet completed.";
	
	private const string errorMessageTimeout = "Request timeout.";
	
	private const string beats = "beats";
	private const string chord = "chord";
	private const string distinctChord = "distinct_chord";
	private const string key = "key";
	private const string tempo = "tempo";
	
	private string webField;
	
	private bool isRequesting;
	
	void Awake()
	{
		instance = this;
	}
	
	public static void SendMusicIdentifyRequest(string name, string artist, string album, FunctionResult callback, int verified = -1, int duration = -1) 
	{
		instance.SendRequest(name, artist, album, callback, verified, duration);
	}
	
	private void SendRequest(string name, string artist, string album, FunctionResult callback, int verified = -1, int duration = -1)
	{
		// Only one request may be in flight. A second call gets an immediate failure through its
		// callback, synchronously, instead of being queued.
		if (isRequesting)
		{
			Hashtable table = new Hashtable();

			table.Add("isSuccess", false);
			
			table.Add("result", errorMessageRequesting);
			
			callback.Invoke(table);
			
			return;
		}

		isRequesting = true;
		
		this.webField = string.Empty;
		
		this.webField += "api_key=" + apiKey;
		this.webField += "&name=" + Escape(name);
		this.webField += "&artist=" + Escape(artist);
		this.webField += "&album=" + Escape(album);
		
		// -1 is the default meaning "not given", so those parameters are left out of the query.
		if (verified != -1)
		{
			this.webField += "&verified=" + verified;
		}
		
		if (duration != -1)
		{
			this.webField += "&duration=" + duration;
		}

		StartCoroutine(Send(webField.Replace(" ", "%20"), callback));
	}

	private static string Escape(string value)
	{
		return Uri.EscapeDataString(value ?? string.Empty);
	}
	
	private IEnumerator Send(string webField, FunctionResult callback)
	{
		WWW result = new WWW(url + webField);
		
		yield return result;
		
		Hashtable message = new Hashtable();

		if (!string.IsNullOrEmpty(result.error))
		{
			message.Add("isSuccess", false);
			message.Add("result", result.error);
		}
		else
		{
			message.Add("isSuccess", true);
			message.Add("result", result.text);
		}

		Debug.Log("Music request completed!");

		// Cleared before the callback runs, so the callback can start another request.
		isRequesting = false;

		callback(message);
	}
}
