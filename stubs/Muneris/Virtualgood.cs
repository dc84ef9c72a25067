// Stand-in for the Muneris SDK's billing (namespace Muneris.Virtualgood): virtual goods, find, purchase
// and restore commands, the callback interfaces and adapters. The store isn't here: find answers the app's
// listing as the service would hold it, a purchase answers a failure (never paid) and a restore answers nothing
// restored. A static test hook, which the game never sets, lets a test make a purchase pay.
using System;
using System.Collections.Generic;
using Muneris.Virtualitem;

namespace Muneris.Virtualgood
{
	public static class VirtualGoods
	{
		/// <summary>The app's store listing on the service: the gem packs, the supercharges for money, the premium spin
		/// and the event bundle, each delivering the virtual item its purchase credits.</summary>
		internal static readonly VirtualGood[] Listing = {
			new VirtualGood("gems_100", "0.99", "USD", "Gems", 100),
			new VirtualGood("gems_600", "4.99", "USD", "Gems", 600),
			new VirtualGood("gems_1500", "9.99", "USD", "Gems", 1500),
			new VirtualGood("supercharge04", "2.99", "USD", "DoubleGemsForever", 1),
			new VirtualGood("supercharge05", "4.99", "USD", "DoubleNotesForever", 1),
			new VirtualGood("premiumspin", "0.99", "USD", "Spin", 1),
			new VirtualGood("package_201705", "4.99", "USD", "package_201705", 1)
		};

		/// <summary>
		/// Test hook: when true, a purchase pays and delivers the good's virtual item; false by default,
		/// when every purchase fails.
		/// </summary>
		public static bool TestPurchasePays;

		public static FindVirtualGoodsCommand find()
		{
			return new FindVirtualGoodsCommand();
		}

		public static RestoreVirtualGoodsCommand restore()
		{
			return new RestoreVirtualGoodsCommand();
		}
	}

	public class VirtualGood
	{
		private readonly string virtualGoodId;
		private readonly PriceAndCurrency priceAndCurrency;
		private readonly VirtualItemAndQuantity item;

		/// <summary>A good (for tests) that costs price in currency and delivers quantity of a virtual item.</summary>
		public VirtualGood(string virtualGoodId, string price, string currency, string virtualItemId, int quantity)
		{
			this.virtualGoodId = virtualGoodId;
			priceAndCurrency = new PriceAndCurrency(price, currency);
			item = new VirtualItemAndQuantity(new VirtualItem(virtualItemId, virtualItemId), quantity);
		}

		public string getVirtualGoodId()
		{
			return virtualGoodId;
		}

		public bool isVisible()
		{
			return true;
		}

		public List<VirtualGoodAnnotation> getAnnotations()
		{
			return new List<VirtualGoodAnnotation>();
		}

		public JsonObject getCargo()
		{
			return new JsonObject();
		}

		public List<string> getCategories()
		{
			return new List<string>();
		}

		public PriceAndCurrency getPriceAndCurrency()
		{
			return priceAndCurrency;
		}

		public AppStoreLocalizedData getAppStoreLocalizedData()
		{
			return new AppStoreLocalizedData(priceAndCurrency);
		}

		public PurchaseVirtualGoodCommand purchase()
		{
			return new PurchaseVirtualGoodCommand(this);
		}

		internal VirtualItemAndQuantity getItem()
		{
			return item;
		}
	}

	public class PriceAndCurrency
	{
		private readonly string price;
		private readonly string currency;

		public PriceAndCurrency(string price, string currency)
		{
			this.price = price;
			this.currency = currency;
		}

		public string getPrice()
		{
			return price;
		}

		public string getCurrency()
		{
			return currency;
		}

		public override string ToString()
		{
			return price + " " + currency;
		}
	}

	public class AppStoreLocalizedData
	{
		private readonly PriceAndCurrency priceAndCurrency;

		public AppStoreLocalizedData(PriceAndCurrency priceAndCurrency)
		{
			this.priceAndCurrency = priceAndCurrency;
		}

		public PriceAndCurrency getPriceAndCurrency()
		{
			return priceAndCurrency;
		}
	}

	public class VirtualGoodAnnotation
	{
		private readonly string name;
		private readonly string text;

		public VirtualGoodAnnotation(string name, string text)
		{
			this.name = name;
			this.text = text;
		}

		public string getName()
		{
			return name;
		}

		public string getText()
		{
			return text;
		}
	}

	public class PurchaseCancelledException : MunerisException
	{
		public PurchaseCancelledException(string msg) : base(msg)
		{
		}
	}

	public class PurchaseDeferredException : MunerisException
	{
		public PurchaseDeferredException(string msg) : base(msg)
		{
		}
	}

	public class VirtualGoodAlreadyOwnedException : MunerisException
	{
		public VirtualGoodAlreadyOwnedException(string msg) : base(msg)
		{
		}
	}

	public interface IFindVirtualGoodsCallback : ICallback
	{
		void onFindVirtualGoods(List<VirtualGood> virtualGoods, CallbackContext callbackContext, MunerisException exception);
	}

	public interface IPurchaseVirtualGoodCallback : ICallback
	{
		void onPurchaseVirtualGood(VirtualGood virtualGood, CallbackContext callbackContext, MunerisException exception);
	}

	public interface IRestoreVirtualGoodsCallback : ICallback
	{
		void onRestoreVirtualGoods(List<VirtualGood> virtualGoods, CallbackContext callbackContext, MunerisException exception);
	}

	public class IFindVirtualGoodsCallbackDelegates : IFindVirtualGoodsCallback
	{
		private readonly Action<List<VirtualGood>, CallbackContext, MunerisException> d;

		public IFindVirtualGoodsCallbackDelegates(Action<List<VirtualGood>, CallbackContext, MunerisException> d)
		{
			this.d = d;
		}

		public void onFindVirtualGoods(List<VirtualGood> virtualGoods, CallbackContext callbackContext, MunerisException exception)
		{
			if (d != null) d(virtualGoods, callbackContext, exception);
		}
	}

	public class IPurchaseVirtualGoodCallbackDelegates : IPurchaseVirtualGoodCallback
	{
		private readonly Action<VirtualGood, CallbackContext, MunerisException> d;

		public IPurchaseVirtualGoodCallbackDelegates(Action<VirtualGood, CallbackContext, MunerisException> d)
		{
			this.d = d;
		}

		public void onPurchaseVirtualGood(VirtualGood virtualGood, CallbackContext callbackContext, MunerisException exception)
		{
			if (d != null) d(virtualGood, callbackContext, exception);
		}
	}

	public class IRestoreVirtualGoodsCallbackDelegates : IRestoreVirtualGoodsCallback
	{
		private readonly Action<List<VirtualGood>, CallbackContext, MunerisException> d;

		public IRestoreVirtualGoodsCallbackDelegates(Action<List<VirtualGood>, CallbackContext, MunerisException> d)
		{
			this.d = d;
		}

		public void onRestoreVirtualGoods(List<VirtualGood> virtualGoods, CallbackContext callbackContext, MunerisException exception)
		{
			if (d != null) d(virtualGoods, callbackContext, exception);
		}
	}

	public class FindVirtualGoodsCommand
	{
		private IFindVirtualGoodsCallback callback;

		/// <summary>Answers this callback instead of the registered ones.</summary>
		public FindVirtualGoodsCommand setCallback(IFindVirtualGoodsCallback scheme)
		{
			callback = scheme;
			return this;
		}

		public void execute()
		{
			List<VirtualGood> goods = new List<VirtualGood>(VirtualGoods.Listing);
			if (callback != null)
			{
				callback.onFindVirtualGoods(goods, new CallbackContext(), null);
			}
			else
			{
				Callbacks.Each<IFindVirtualGoodsCallback>(c => c.onFindVirtualGoods(goods, new CallbackContext(), null));
			}
		}
	}

	public class PurchaseVirtualGoodCommand
	{
		private readonly VirtualGood good;

		public PurchaseVirtualGoodCommand(VirtualGood good)
		{
			this.good = good;
		}

		/// <summary>
		/// Fails unless a test set TestPurchasePays; a paid purchase is followed by the message that
		/// delivers the good's virtual item.
		/// </summary>
		public void execute()
		{
			if (!VirtualGoods.TestPurchasePays)
			{
				MunerisException failure = new MunerisException("Billing service unavailable");
				Callbacks.Each<IPurchaseVirtualGoodCallback>(c => c.onPurchaseVirtualGood(good, new CallbackContext(), failure));
				return;
			}
			Callbacks.Each<IPurchaseVirtualGoodCallback>(c => c.onPurchaseVirtualGood(good, new CallbackContext(), null));
			VirtualItemBundleMessage message = new VirtualItemBundleMessage(new VirtualItemBundle(new List<VirtualItemAndQuantity> { good.getItem() }));
			Callbacks.Each<IReceiveVirtualItemBundleMessageCallback>(c => c.onReceiveVirtualItemBundleMessage(message));
		}
	}

	public class RestoreVirtualGoodsCommand
	{
		/// <summary>Nothing was bought, so nothing is restored.</summary>
		public void execute()
		{
			Callbacks.Each<IRestoreVirtualGoodsCallback>(c => c.onRestoreVirtualGoods(new List<VirtualGood>(), new CallbackContext(), null));
		}
	}
}
