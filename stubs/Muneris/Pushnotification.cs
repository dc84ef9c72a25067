// Stand-in for the Muneris SDK's push notifications (namespace Muneris.Pushnotification). The service
// isn't here: registering a device answers the registered callbacks with a failure.
using System;

namespace Muneris.Pushnotification
{
	public enum PushNotificationServiceProvider
	{
		GCM
	}

	public interface IRegisterPushNotificationCallback : ICallback
	{
		void onRegisterPushNotification(string registrationId, PushNotificationServiceProvider provider, MunerisException exception);
	}

	public class IRegisterPushNotificationCallbackDelegates : IRegisterPushNotificationCallback
	{
		private readonly Action<string, PushNotificationServiceProvider, MunerisException> d;

		public IRegisterPushNotificationCallbackDelegates(Action<string, PushNotificationServiceProvider, MunerisException> d)
		{
			this.d = d;
		}

		public void onRegisterPushNotification(string registrationId, PushNotificationServiceProvider provider, MunerisException exception)
		{
			if (d != null) d(registrationId, provider, exception);
		}
	}

	public static class PushNotifications
	{
		public static RegisterPushNotificationCommand registerDevice()
		{
			return new RegisterPushNotificationCommand();
		}
	}

	public class RegisterPushNotificationCommand
	{
		public void execute()
		{
			MunerisException failure = new MunerisException("Push notification service unavailable");
			Callbacks.Each<IRegisterPushNotificationCallback>(c => c.onRegisterPushNotification(null, PushNotificationServiceProvider.GCM, failure));
		}
	}
}
