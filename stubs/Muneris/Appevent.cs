// Stand-in for the Muneris SDK's app events (namespace Muneris.Appevent): report commands and the
// report callback interface. The service isn't here: a report goes nowhere and brings no takeover.
// (AppEventCircularReferenceException and IReportAppEventCallbackDelegates are the project's own.)
using System.Collections.Generic;

namespace Muneris.Appevent
{
	public interface IReportAppEventCallback : ICallback
	{
		void onReportAppEvent(string eventName, Dictionary<string, string> parameters, CallbackContext callbackContext);
	}

	public static class AppEvents
	{
		public static ReportAppEventCommand report(string eventName)
		{
			return new ReportAppEventCommand();
		}
	}

	public class ReportAppEventCommand
	{
		public ReportAppEventCommand setParameters(Dictionary<string, string> parameters)
		{
			return this;
		}

		public void execute()
		{
		}
	}
}
