// Stand-in for the Muneris SDK's takeovers (namespace Muneris.Takeover): the callback interface the
// project implements and the event and response it receives. No takeover is ever loaded here.
namespace Muneris.Takeover
{
	public interface ITakeoverCallback : ICallback
	{
		void onStartTakeoverRequest(TakeoverEvent takeoverEvent);
		void onLoadTakeover(TakeoverEvent takeoverEvent, TakeoverResponse takeoverResponse);
		void onDismissTakeover(TakeoverEvent takeoverEvent);
		void onFailTakeover(TakeoverEvent takeoverEvent, MunerisException exception);
		void onEndTakeoverRequest(TakeoverEvent takeoverEvent);
	}

	public class TakeoverEvent
	{
		private readonly string eventName;

		public TakeoverEvent(string eventName)
		{
			this.eventName = eventName;
		}

		public string getEvent()
		{
			return eventName;
		}
	}

	public class TakeoverResponse
	{
		public void showBuiltInView()
		{
		}
	}
}
