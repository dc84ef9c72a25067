// Stand-in for the Muneris SDK's virtual items (namespace Muneris.Virtualitem): bundle messages, their
// acknowledgment, the callback interfaces and adapters. Only a purchase that a test made pay brings a
// message; a message is acknowledged once.
using System;
using System.Collections.Generic;
using System.Linq;
using Muneris.Messaging;

namespace Muneris.Virtualitem
{
	public class VirtualItem
	{
		private readonly string virtualItemId;
		private readonly string name;

		public VirtualItem(string virtualItemId, string name)
		{
			this.virtualItemId = virtualItemId;
			this.name = name;
		}

		public string getVirtualItemId()
		{
			return virtualItemId;
		}

		public string getName()
		{
			return name;
		}
	}

	public class VirtualItemAndQuantity
	{
		private readonly VirtualItem virtualItem;
		private readonly int quantity;

		public VirtualItemAndQuantity(VirtualItem virtualItem, int quantity)
		{
			this.virtualItem = virtualItem;
			this.quantity = quantity;
		}

		public VirtualItem getVirtualItem()
		{
			return virtualItem;
		}

		public int getQuantity()
		{
			return quantity;
		}
	}

	public class VirtualItemBundle
	{
		private readonly List<VirtualItemAndQuantity> items;

		public VirtualItemBundle(List<VirtualItemAndQuantity> items)
		{
			this.items = items;
		}

		public List<VirtualItemAndQuantity> getVirtualItemAndQuantities()
		{
			return items;
		}

		public override string ToString()
		{
			return string.Join(", ", items.Select(i => i.getVirtualItem().getVirtualItemId() + " x " + i.getQuantity()));
		}
	}

	public class VirtualItemBundleMessage
	{
		private readonly string messageId = Guid.NewGuid().ToString();
		private readonly VirtualItemBundle bundle;
		private bool acknowledged;

		public VirtualItemBundleMessage(VirtualItemBundle bundle)
		{
			this.bundle = bundle;
		}

		public string getMessageId()
		{
			return messageId;
		}

		public string getText()
		{
			return string.Empty;
		}

		/// <summary>A purchase, not a system grant.</summary>
		public MessageSource getSource()
		{
			return new MessageSource();
		}

		public VirtualItemBundle getVirtualItemBundle()
		{
			return bundle;
		}

		public SendVirtualItemBundleAcknowledgmentCommand sendAcknowledgment()
		{
			return new SendVirtualItemBundleAcknowledgmentCommand(this);
		}

		/// <summary>True the first time only.</summary>
		internal bool Acknowledge()
		{
			bool first = !acknowledged;
			acknowledged = true;
			return first;
		}
	}

	public class VirtualItemBundleAcknowledgment
	{
		private readonly VirtualItemBundleMessage message;

		public VirtualItemBundleAcknowledgment(VirtualItemBundleMessage message)
		{
			this.message = message;
		}

		public VirtualItemBundleMessage getMessage()
		{
			return message;
		}
	}

	public class SendVirtualItemBundleAcknowledgmentCommand
	{
		private readonly VirtualItemBundleMessage message;

		public SendVirtualItemBundleAcknowledgmentCommand(VirtualItemBundleMessage message)
		{
			this.message = message;
		}

		public void execute()
		{
			if (!message.Acknowledge())
			{
				return;
			}
			VirtualItemBundleAcknowledgment acknowledgment = new VirtualItemBundleAcknowledgment(message);
			Callbacks.Each<ISendVirtualItemBundleAcknowledgmentCallback>(c => c.onSendVirtualItemBundleAcknowledgment(acknowledgment, acknowledgment, new CallbackContext(), null));
		}
	}

	public interface IReceiveVirtualItemBundleMessageCallback : ICallback
	{
		void onReceiveVirtualItemBundleMessage(VirtualItemBundleMessage message);
	}

	public interface ISendVirtualItemBundleAcknowledgmentCallback : ICallback
	{
		void onSendVirtualItemBundleAcknowledgment(VirtualItemBundleAcknowledgment acknowledgment, VirtualItemBundleAcknowledgment outboxAcknowledgment, CallbackContext callbackContext, MunerisException exception);
	}

	public class IReceiveVirtualItemBundleMessageCallbackDelegates : IReceiveVirtualItemBundleMessageCallback
	{
		private readonly Action<VirtualItemBundleMessage> d;

		public IReceiveVirtualItemBundleMessageCallbackDelegates(Action<VirtualItemBundleMessage> d)
		{
			this.d = d;
		}

		public void onReceiveVirtualItemBundleMessage(VirtualItemBundleMessage message)
		{
			if (d != null) d(message);
		}
	}

	public class ISendVirtualItemBundleAcknowledgmentCallbackDelegates : ISendVirtualItemBundleAcknowledgmentCallback
	{
		private readonly Action<VirtualItemBundleAcknowledgment, VirtualItemBundleAcknowledgment, CallbackContext, MunerisException> d;

		public ISendVirtualItemBundleAcknowledgmentCallbackDelegates(Action<VirtualItemBundleAcknowledgment, VirtualItemBundleAcknowledgment, CallbackContext, MunerisException> d)
		{
			this.d = d;
		}

		public void onSendVirtualItemBundleAcknowledgment(VirtualItemBundleAcknowledgment acknowledgment, VirtualItemBundleAcknowledgment outboxAcknowledgment, CallbackContext callbackContext, MunerisException exception)
		{
			if (d != null) d(acknowledgment, outboxAcknowledgment, callbackContext, exception);
		}
	}
}
