// Stands in for Soomla Store's virtual items, goods, purchase types and market items (a balance a good, market details left empty: no market is asked).
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public class VirtualItem
	{
		int balance;

		protected VirtualItem(string name, string description, string itemId)
		{
			ItemId = itemId;
		}

		public string ItemId { get; }

		public int GetBalance()
		{
			return balance;
		}

		internal void Give(int amount)
		{
			balance += amount;
		}

		public int Take(int amount)
		{
			balance = Math.Max(0, balance - amount);
			return balance;
		}
	}

	public class PurchasableVirtualItem : VirtualItem
	{
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}

		public PurchaseType PurchaseType;
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class EquippableVG : VirtualGood
	{
		public EquippableVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class UpgradeVG : VirtualGood
	{
		public UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public VirtualCurrencyPack(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
	}

	/// <summary>Nothing reads the categories back, so none of it is kept.</summary>
	public class VirtualCategory
	{
		public VirtualCategory(string name, List<string> goodItemIds) { }
	}

	public abstract class PurchaseType
	{
	}

	public class PurchaseWithMarket : PurchaseType
	{
		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(productId, price);
		}

		public MarketItem MarketItem;
	}

	/// <summary>A price in another virtual item; nothing in the game is priced so.</summary>
	public class PurchaseWithVirtualItem : PurchaseType
	{
	}

	/// <summary>The product with its own price; the Market* details stay empty because no market is asked.</summary>
	public class MarketItem
	{
		public MarketItem(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}

		public string ProductId;
		public double Price;
		public string MarketPriceAndCurrency = "";
		public long MarketPriceMicros;
		public string MarketTitle = "";
		public string MarketDescription = "";
		public string MarketCurrencyCode = "";
	}

	public class VirtualItemNotFoundException : Exception
	{
		public VirtualItemNotFoundException(string lookupBy, string lookupValue) : base("Virtual item was not found when searching with " + lookupBy + "=" + lookupValue) { }
	}
}
