// Stand-in for the Muneris SDK's messaging (namespace Muneris.Messaging): the source of a message.
namespace Muneris.Messaging
{
	/// <summary>Where a message came from.</summary>
	public class MessageSource
	{
	}

	public class SystemSource : MessageSource
	{
		private readonly string systemId;

		public SystemSource(string systemId)
		{
			this.systemId = systemId;
		}

		public string getSystemId()
		{
			return systemId;
		}
	}
}
