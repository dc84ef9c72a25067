/*
 * Logs each takeover stage and shows the built-in view on load. A static flag is set when a
 * takeover request starts and cleared when it ends, so any code can check whether a request is in
 * progress.
 */
using UnityEngine;
using Muneris;
using Muneris.Takeover;

internal class MunerisTakeoverCallbacks :ICallback, ITakeoverCallback {
	
	public static bool isLoadingTakeover = false;
	
	public void onStartTakeoverRequest (TakeoverEvent takeoverEvent)
	{
		Debug.Log ("onStartTakeoverRequest");
		isLoadingTakeover = true;
	}

	public void onLoadTakeover (TakeoverEvent takeoverEvent, TakeoverResponse takeoverResponse)
	{
		Debug.Log ("onLoadTakeover");
		takeoverResponse.showBuiltInView();
	}
	
	public void onDismissTakeover (TakeoverEvent takeoverEvent)
	{

		Debug.Log ("onDismissTakeover");
	}
	
	public void onFailTakeover (TakeoverEvent takeoverEvent, MunerisException exception)
	{
		Debug.Log ("onFailTakeover");
	}
	
	public void onEndTakeoverRequest (TakeoverEvent takeoverEvent)
	{
		Debug.Log ("onEndTakeoverRequest");
		isLoadingTakeover = false;
	}
}
