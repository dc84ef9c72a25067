/*
 * Holds two bridge types. One is an exception tied to a native class name through
 * BridgeObjectInfo. The other is an adapter that implements IReportAppEventCallback by forwarding
 * each reported event, with its parameters and context, to a delegate supplied at construction.
 */
using Muneris.Bridge;

namespace Muneris.Appevent
{
	// Native Class: muneris.android.appevent.AppEventCircularReferenceException
	[BridgeObjectInfo(NativeClass="muneris.android.appevent.AppEventCircularReferenceException")]
	public class AppEventCircularReferenceException : MunerisException
	{
		/// <summary>
		/// The placeholders are printf-style %s, not .NET {0}, so string.Format leaves them
		/// unfilled.
		/// </summary>
		public const string CIRCULAR_REFERENCE = "Circular reference detected: %s <-> %s";

		public AppEventCircularReferenceException(string msg) : base(msg)
		{

		}
		/// <summary>
		/// Wraps an existing bridged object identified by its ObjectId rather than a message.
		/// </summary>
		protected AppEventCircularReferenceException(ObjectId objectId) : base(objectId)
		{
		}
	}
	public class IReportAppEventCallbackDelegates : IReportAppEventCallback, ICallback
	{
		private onReportAppEventDelegate m_onReportAppEventDelegate;
		public IReportAppEventCallbackDelegates(onReportAppEventDelegate _onReportAppEventDelegate)
		{
			m_onReportAppEventDelegate = _onReportAppEventDelegate;
		}

		public void onReportAppEvent(string eventName, System.Collections.Generic.Dictionary<string, string> parameters, CallbackContext callbackContext)
		{
			// A null delegate turns the callback into a no-op.
			if(m_onReportAppEventDelegate != null)
			{
				m_onReportAppEventDelegate(eventName, parameters, callbackContext);
			}
		}


		public delegate void onReportAppEventDelegate(string eventName, System.Collections.Generic.Dictionary<string, string> parameters, CallbackContext callbackContext);
	}
}
