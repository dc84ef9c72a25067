/*
 * Moves player progress between PlayerPrefs and a cloud save. GetGameSave packs the values of the
 * GameSave key lists into JSON bytes. A fetched save is parsed back into a string dictionary and
 * summarized in a confirmation popup; if accepted, it is written over PlayerPrefs before the reset
 * scene loads. Public message callbacks raise static events, and the handlers hooked onto them in
 * Awake close the loading popup and show the result.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Saved games interface for Google Developer AO. Provides some convenience methods for loading
/// and saving games.
/// </summary>
public class PGCloudSavedGameManager : CalviNor.Singleton<PGCloudSavedGameManager> {
	public delegate void msgCallback(string msg);   
	public static msgCallback FetchSavedGamesDidSuccessEvent = null;
	public static msgCallback FetchSavedGamesDidFailEvent = null;
	public static msgCallback FetchSavedGamesDidCancelEvent = null;
	public static msgCallback SaveGameDataDidSuccessEvent = null;
	public static msgCallback SaveGameDataDidFailEvent = null;
	public static msgCallback PlayerNotAuthenticatedEvent = null;
	/// <summary>
	/// Set only by SetGameSave, just before the reset scene loads; nothing here clears it.
	/// </summary>
	public static bool IsGameSaveRestored = false;

	protected PGCloudSavedGameManager () {}

	// Registered in Awake: made on first use (inside a sign-in's answer), it must hear that answer before any Start.
	protected override void Awake () {
		base.Awake ();
		registerCallbackActions ();
	}

	/// <summary>
	/// Each call adds one more subscription to the static events, so a handler runs once per
	/// registration.
	/// </summary>
	protected virtual void registerCallbackActions () {
		FetchSavedGamesDidSuccessEvent += FetchSavedGamesDidSuccessAction;
		FetchSavedGamesDidFailEvent += FetchSavedGamesDidFailAction;
		FetchSavedGamesDidCancelEvent += FetchSavedGamesDidCancelAction;

		SaveGameDataDidSuccessEvent += SaveGameDataDidSuccessAction;
		SaveGameDataDidFailEvent += SaveGameDataDidFailAction;

		PlayerNotAuthenticatedEvent += PlayerNotAuthenticatedAction;
	}
	#region Actions
	public void FetchSavedGames (){
		// Only opens the selection UI; nothing is returned here.
		GPGSController.Instance.ShowSelectUI ();
	}

	public Dictionary<string,string> DecryptSavedGame(string data) {
		// The text goes through ASCII bytes and back before JSON parsing, so any non-ASCII
		// character comes out as '?'.
		byte[] bytes = System.Text.Encoding.ASCII.GetBytes (data);

		return DeserializeGameSave(bytes);
	}

	public void ApplySavedGame (Dictionary<string, string> data) {
		SetGameSave (data);
	}

	public byte[] GetGameSave(){
		Dictionary<string, object> saveData = GetGameSaveDictionary();
		// Int values become JSON numbers and string values become JSON strings; the JSON text is
		// then encoded as ASCII.
		return SerializeGameSave (saveData);
	}

	public void SaveGameData () {
		// Timestamp uses local time in the current culture's format.
		GameSave.SaveTime = System.DateTime.Now.ToString();
		GPGSController.Instance.SaveToCloud();
		// The save and not-authenticated handlers below close this loading popup.
		CalviNor.PopupManager.Instance.ShowLoadingPopup(false, null, true, 60);
	}

	public void AskForSaveGame () {
		CalviNor.PopupParams cloudPopup = new CalviNor.PopupParams ( CalviNor.PopupManager.GetPopupPrefab (CalviNor.PopupManager.PopupPrefab.ConfirmPopup));
		cloudPopup.title = "txt_cloud_save";
		cloudPopup.description = CalviNor.Localization.Get("txt_cloud_save_overwrite_warnning");
		cloudPopup.confirmText = "txt_yes";
		cloudPopup.dismissText = "txt_no";
		// SaveGameData runs only on confirm.
		cloudPopup.simpleConfirmAction = SaveGameData;

		CalviNor.PopupManager.Instance.showPopup (cloudPopup);
	}
	#endregion

	#region MessageCallBack
	public virtual void FetchSavedGamesDidSuccess(string msg) {
		// Subscribers run before the log line and the analytics event are recorded.
		if (FetchSavedGamesDidSuccessEvent != null) {
			FetchSavedGamesDidSuccessEvent(msg);
		}
		Debug.Log("Fetch success: " + msg);
		PluginWrapper.Instance.LogFlurryEvent("Load_Cloud_Data", null);
	}

	public virtual void FetchSavedGamesDidFail(string msg) {
		if (FetchSavedGamesDidFailEvent != null) {
			FetchSavedGamesDidFailEvent(msg);
		}
		Debug.Log("Fetch fail: " + msg);
	}

	public virtual void FetchSavedGamesDidCancel(string msg) {
		if (FetchSavedGamesDidCancelEvent != null) {
			FetchSavedGamesDidCancelEvent(msg);
		}
		Debug.Log("Fetch fail: " + msg);
	}

	public virtual void SaveGameDataDidSuccess(string msg) {
		if (SaveGameDataDidSuccessEvent != null) {
			SaveGameDataDidSuccessEvent(msg);
		}
		Debug.Log("save success: " + msg);
		PluginWrapper.Instance.LogFlurryEvent("Save_Cloud_Data", null);
	}

	public virtual void SaveGameDataDidFail(string msg) {
		if (SaveGameDataDidFailEvent != null) {
			SaveGameDataDidFailEvent(msg);
		}
		Debug.Log("save fail: " + msg);
	}

	public virtual void PlayerNotAuthenticated(string msg) {
		if (PlayerNotAuthenticatedEvent != null) {
			PlayerNotAuthenticatedEvent(msg);
		}
		Debug.Log("player not autheticated: " + msg);
	}
	#endregion

	#region Private
	public void ShowCloudNotice(string description){
		CalviNor.PopupParams cloudPopup = new CalviNor.PopupParams ( CalviNor.PopupManager.GetPopupPrefab (CalviNor.PopupManager.PopupPrefab.SimplePopup));
		cloudPopup.title = "txt_cloud_save";
		cloudPopup.dismissText = "txt_ok";
		cloudPopup.description = description;

		CalviNor.PopupManager.Instance.showPopup (cloudPopup);
	}

	private void SetGameSave(Dictionary<string, string> saveData){

		Debug.Log("#Cloud: Data Set: " + saveData.Count);

		// Values arrive as strings, so int keys are parsed with int.TryParse while string keys
		// pass through StringConvert unchanged.
		SetValue<int>(GameSave.IntKey,PlayerPrefs.SetInt,int.TryParse,saveData);

		SetValue<string>(GameSave.StringKey,PlayerPrefs.SetString,StringConvert,saveData);

		IsGameSaveRestored = true;
		UnityEngine.SceneManagement.SceneManager.LoadScene("ResetScene");
	}

	private Dictionary<string, object> GetGameSaveDictionary(){
		Dictionary<string, object> saveData = new Dictionary<string, object>();
		AddValue(GameSave.IntKey,PlayerPrefs.GetInt,ref saveData);

		AddValue(GameSave.StringKey,PlayerPrefs.GetString,ref saveData);

		return saveData;
	}

	/// <summary>
	/// Only keys that PlayerPrefs holds are added, and a key already added from an earlier list is
	/// not overwritten. Because int keys are read first, a key in both lists keeps its int value.
	/// </summary>
	private void AddValue<T>(string[] array, GetFunction<T> Get, ref Dictionary<string, object> dic){
		for (int i = 0; i < array.Length; i++) {
			if (!dic.ContainsKey(array[i]) && PlayerPrefs.HasKey(array[i])) {
				dic.Add(array[i], Get(array[i]));
			}
		}
	}

	/// <summary>
	/// For each known key, a present value that converts is stored, and one that fails to convert
	/// leaves the old preference untouched. A key missing from the data is deleted. Example: for an
	/// int key K, data {"K": "12"} stores 12 and {"K": "abc"} keeps the old value; if K is absent,
	/// it is deleted.
	/// </summary>
	private void SetValue<T>(string[] array,SetFunction<T> Set,ConvertFuntion<T> Converter,Dictionary<string, string> data){
		for (int i = 0; i < array.Length; i++) {
			if (data.ContainsKey(array[i])) {
				T value;
				if (Converter(data[array[i]],out value))
				{
					Set(array[i], value);
				}
			}
			else
			{
				PlayerPrefs.DeleteKey(array[i]);
			}
		}
	}

	/// <summary>
	/// Adapts plain strings to the converter signature; it never fails.
	/// </summary>
	private bool StringConvert(string input,out string output){
		output = input;
		return true;
	}

	private byte[] SerializeGameSave(Dictionary<string, object> data){
		string serializeObject = Newtonsoft.Json.JsonConvert.SerializeObject (data);
		return System.Text.Encoding.ASCII.GetBytes (serializeObject);
	}

	private Dictionary<string, string> DeserializeGameSave(byte[] data){
		string savedGameData = System.Text.Encoding.ASCII.GetString (data);
		return Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>> (savedGameData);
	}
	#endregion

	#region delegate Actions
	protected virtual void FetchSavedGamesDidSuccessAction(string msg){
		// msg is taken as the saved game's JSON text.
		CalviNor.PopupManager.CloseLoadingPopup (true);
		Dictionary<string, string> saveData = DecryptSavedGame (msg);
	
		CalviNor.PopupParams cloudPopup = new CalviNor.PopupParams (CalviNor.PopupManager.GetPopupPrefab (CalviNor.PopupManager.PopupPrefab.CloudSavePopup));
		cloudPopup.description = CalviNor.Localization.Get("txt_cloud_save_download_warnning") + "\n\n";
		#region CashCalculation

		// If GAME_CASH is missing or not a number, the cash line shows "0"; otherwise
		// GetDecimalDisplay formats it with 3 as its second argument.
		double cash = 0;
		string earnCash = "0";

		Debug.Log("GAME_CASH" + (saveData.ContainsKey("GAME_CASH") ? saveData["GAME_CASH"] : ""));
		if (saveData.ContainsKey("GAME_CASH") && double.TryParse(saveData["GAME_CASH"],out cash)) {
			Debug.Log("cash: " + cash);
			earnCash = Calculation.GetDecimalDisplay(cash, 3);
		}
		#endregion
		// These six labels line up, line by line, with the six values built in content below.
		string title = CalviNor.Localization.Get("txt_cloud_save_time") + " : \n";
		title += CalviNor.Localization.Get("txt_premium_currency_name") + " : \n";
		title += CalviNor.Localization.Get("txt_normal_currency_name") + " : \n";
		title += CalviNor.Localization.Get("txt_reset_game_no") + " : \n";
		title += CalviNor.Localization.Get("txt_population") + " : \n";
		title += CalviNor.Localization.Get("txt_building") + " : ";

		// Missing keys show "-" for the save time and "0" for the other fields.
		string content = (saveData.ContainsKey("SAVE_TIME") ? saveData["SAVE_TIME"] : "-") + "\n";
		content += (saveData.ContainsKey("GAME_GEM") ? saveData["GAME_GEM"] : "0") + "\n";
		content += earnCash + "\n";
		content += (saveData.ContainsKey("GAME_RESET_NUMBER") ? saveData["GAME_RESET_NUMBER"] : "0") + "\n";
		// Population is the three people counts plus one; for example, counts "10" and "2" and a
		// missing third give 13. These use int.Parse, so a non-integer count throws here.
		int population = (saveData.ContainsKey("PEOPLE_COUNT") ?int.Parse(saveData["PEOPLE_COUNT"]) : 0) + (saveData.ContainsKey("PERMANENT_PEOPLE_COUNT") ?int.Parse(saveData["PERMANENT_PEOPLE_COUNT"]) : 0) + (saveData.ContainsKey("SPECIAL_PEOPLE_COUNT") ?int.Parse(saveData["SPECIAL_PEOPLE_COUNT"]) : 0) + 1;
		content += population.ToString() + "\n";
		content += saveData.ContainsKey("HIGHEST_INVESTMENT_LEVEL") ? saveData["HIGHEST_INVESTMENT_LEVEL"] : "0";

		cloudPopup.title = "txt_cloud_save";
		cloudPopup.confirmText = "txt_yes";
		cloudPopup.dismissText = "txt_no";
		cloudPopup.height = 300;
		cloudPopup.descriptionHeight = 140;
		cloudPopup.contentTitle = title;
		cloudPopup.content = content;
		// The lambda keeps the dictionary parsed now, so confirming applies exactly the previewed
		// save.
		cloudPopup.simpleConfirmAction = () => {ApplySavedGame(saveData);};

		CalviNor.PopupManager.Instance.showPopup (cloudPopup);
	}

	protected virtual void FetchSavedGamesDidFailAction(string msg){
		CalviNor.PopupManager.CloseLoadingPopup (true);
		// The localized text is a format string with the native message in slot {0}.
		ShowCloudNotice (string.Format (CalviNor.Localization.Get ("txt_download_cloud_save_fail_desc_android"),msg));
	}

	protected virtual void FetchSavedGamesDidCancelAction(string msg){
		// A cancel only closes the loading popup, with no notice.
		CalviNor.PopupManager.CloseLoadingPopup (true);
	}

	protected virtual void SaveGameDataDidSuccessAction(string msg){
        // The new timestamp is also sent to EventManager listeners of OnSaveGameDataDidSuccess.
        GameSave.LastCloudUpdate = System.DateTime.Now.ToString();
		EventManager.TriggerEvent("OnSaveGameDataDidSuccess",GameSave.LastCloudUpdate);
		CalviNor.PopupManager.CloseLoadingPopup (true);
		ShowCloudNotice(CalviNor.Localization.Get("txt_upload_cloud_save_success_desc"));
	}

	protected virtual void SaveGameDataDidFailAction(string msg){
		CalviNor.PopupManager.CloseLoadingPopup (true);
		ShowCloudNotice (string.Format (CalviNor.Localization.Get ("txt_upload_cloud_save_fail_desc_android"),msg));
	}

	protected virtual void PlayerNotAuthenticatedAction(string msg){
		CalviNor.PopupManager.CloseLoadingPopup (true);
		ShowCloudNotice (string.Format (CalviNor.Localization.Get ("txt_player_not_autheticated_desc_android"),msg));
	}
	#endregion
}
