// Stands in for Soomla Store's SoomlaStore, StoreInfo, StoreInventory and StoreEvents: billing is not rebuilt, so a market purchase ends cancelled unless a test pays it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class SoomlaStore
	{
		/// <summary>Keeps the assets; fires no event (the game adds its handlers only after this returns).</summary>
		public static bool Initialize(IStoreAssets storeAssets)
		{
			StoreInfo.Goods = storeAssets.GetGoods().ToList();
			StoreInfo.items = storeAssets.GetCurrencies().Cast<VirtualItem>().Concat(storeAssets.GetGoods()).Concat(storeAssets.GetCurrencyPacks()).ToList();
			return true;
		}
	}

	public class StoreInfo
	{
		internal static List<VirtualItem> items = new List<VirtualItem>();

		public static List<VirtualGood> Goods = new List<VirtualGood>();

		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item = items.Find(each => each.ItemId == itemId);
			if (item == null)
				throw new VirtualItemNotFoundException("itemId", itemId);
			return item;
		}

		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			foreach (VirtualItem item in items)
			{
				PurchaseWithMarket market = (item as PurchasableVirtualItem)?.PurchaseType as PurchaseWithMarket;
				if (market != null && market.MarketItem.ProductId == productId)
					return (PurchasableVirtualItem)item;
			}
			throw new VirtualItemNotFoundException("productId", productId);
		}
	}

	public class StoreInventory
	{
		/// <summary>Set by a test to have the next market purchase paid; otherwise every purchase is cancelled.</summary>
		public static bool PayNextPurchase;

		/// <summary>A market item: OnMarketPurchaseStarted, then OnMarketPurchaseCancelled (or, when a test paid, the good is given and OnMarketPurchase fires).</summary>
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
			if (!(item.PurchaseType is PurchaseWithMarket))
				throw new NotSupportedException("Only market purchases are stood in for.");
			StoreEvents.OnMarketPurchaseStarted?.Invoke(item);
			if (!PayNextPurchase)
			{
				StoreEvents.OnMarketPurchaseCancelled?.Invoke(item);
				return;
			}
			PayNextPurchase = false;
			item.Give(1);
			StoreEvents.OnMarketPurchase?.Invoke(item, "", new Dictionary<string, string>());
		}
	}

	public class StoreEvents
	{
		public static Action OnBillingNotSupported;
		public static Action OnBillingSupported;
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged;
		public static Action<EquippableVG> OnGoodEquipped;
		public static Action<EquippableVG> OnGoodUnEquipped;
		public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action<List<MarketItem>> OnMarketItemsRefreshFinished;
		public static Action OnMarketItemsRefreshStarted;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static Action<PurchasableVirtualItem> OnMarketRefund;
		public static Action<bool> OnRestoreTransactionsFinished;
		public static Action OnRestoreTransactionsStarted;
		public static Action<string> OnUnexpectedErrorInStore;
	}
}
