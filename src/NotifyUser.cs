using UnityEngine;
using CalviNor;
/// <summary>
/// Schedules the free-spin reminder when the app is paused or closed, and cancels it when the app
/// is resumed or started. Persists across scene loads.
/// </summary>
public class NotifyUser : MonoBehaviour {
	string Title = string.Empty;
	string Ncontent1 = string.Empty;
	string Ncontent2 = string.Empty;
	string Ncontent3 = string.Empty;
	void Awake(){
		DontDestroyOnLoad (this);
	}
	void Start(){
		EventNativePlugin.CancelAllNoticefication ();
	}
	void OnApplicationPause(bool pauseStatus)
	{
		// Hours 0–9 and 22–23 schedule nothing on pause; a resume always cancels.
		if (pauseStatus && (System.DateTime.Now.Hour <= 9 || System.DateTime.Now.Hour >= 22))
		{
			return;
		}
		if (pauseStatus)
		{
			EventNativePlugin.CancelAllNoticefication();
			if (GameSave.Noticfication==1)
			{

				Ncontent2 = Localization.Get("txt_notification_freeSpin");
				Title = Localization.Get("txt_app_name");
				EventNativePlugin.AddNoticfication(Title,
					Ncontent2,
					(GameSave.GameTimeCountDown > 900 ? GameSave.GameTimeCountDown : 900), // at least 15 mins, in seconds
					0,// after noticifcation is dismiss and pressed, 0 is not to cancel others
					false,//non recurring
					false,// not to repeat when device reboot
					false); //always show to user, not to be silence

			}

		}
		else
		{
			EventNativePlugin.CancelAllNoticefication();
		}
	}
	void OnApplicationQuit()
	{
		// Cancels first, so quitting during the hours above still leaves no reminder.
		EventNativePlugin.CancelAllNoticefication();
		if (System.DateTime.Now.Hour <= 9 || System.DateTime.Now.Hour >= 22)
		{
			return;
		}
		if (GameSave.Noticfication==1)
		{
			
			Ncontent2 = Localization.Get("txt_notification_freeSpin");
			Title = Localization.Get("txt_app_name");
			EventNativePlugin.AddNoticfication(Title,
				Ncontent2,
				(GameSave.GameTimeCountDown > 900 ? GameSave.GameTimeCountDown : 900), // at least 15 mins, in seconds
				0,// after noticifcation is dismiss and pressed, 0 is not to cancel others
				false,//non recurring
				false,// not to repeat when device reboot
				false); //always show to user, not to be silence
		}
	}

}
