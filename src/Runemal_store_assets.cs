/*
 * Store catalogue for the Soomla store library. It defines six single-use crystal packs, each
 * bought through the platform market at a fixed price, and one general category. Currencies and
 * currency packs are empty arrays. Each good has two ids: a market product id from the
 * CRISTALS_PACK_ID constants and an item id that matches the CRISTALS_PACK_ITEM_ID constants.
 */
using UnityEngine;
using System.Collections.Generic;
using BestHTTP;
using SimpleJson;
using Soomla;
using Soomla.Profile;
using Soomla.Store;
using Soomla.Highway;

public class Runemal_store_assets : IStoreAssets
{
	/// <summary>
	/// Constant catalogue version reported through IStoreAssets.
	/// </summary>
	public int GetVersion() {
		return 2;
	}

	/**
   * Virtual Goods.
   */
	
	public const string CRISTALS_PACK_ID_1          = "com.valririx.runemals.crystalsb1";
	/// <summary>
	/// Market product ids for packs 2 to 6 follow pack 1's pattern, and each is used in the
	/// matching PurchaseWithMarket below.
	/// </summary>
	public const string CRISTALS_PACK_ID_2          = "com.valririx.runemals.crystalsb2";
	public const string CRISTALS_PACK_ID_3          = "com.valririx.runemals.crystalsb3";
	public const string CRISTALS_PACK_ID_4          = "com.valririx.runemals.crystalsb4";
	public const string CRISTALS_PACK_ID_5          = "com.valririx.runemals.crystalsb5";
	public const string CRISTALS_PACK_ID_6          = "com.valririx.runemals.crystalsb6";
	
	/// <summary>
	/// The third argument is the good's item id, written here as a literal that duplicates the
	/// matching ITEM_ID constant below. The price is passed as a double.
	/// </summary>
	public static VirtualGood CRYSTALS_PACK_01_GOOD = new SingleUseVG (
		"Crystal Pack 01", 										// name
		"Crystal Pack 01 description", 							// description
		"crystalsb1",  											// id
		new PurchaseWithMarket(CRISTALS_PACK_ID_1, 0.99));
	
	public static VirtualGood CRYSTALS_PACK_02_GOOD = new SingleUseVG (
		"Crystal Pack 02", 										// name
		"Crystal Pack 02 description", 							// description
		"crystalsb2",  											// id
		new PurchaseWithMarket(CRISTALS_PACK_ID_2, 1.99));
	
	public static VirtualGood CRYSTALS_PACK_03_GOOD = new SingleUseVG (
		"Crystal Pack 03", 										// name
		"Crystal Pack 03 description", 							// description
		"crystalsb3",  											// id
		new PurchaseWithMarket(CRISTALS_PACK_ID_3, 2.99));
	
	public static VirtualGood CRYSTALS_PACK_04_GOOD = new SingleUseVG (
		"Crystal Pack 04", 										// name
		"Crystal Pack 04 description", 							// description
		"crystalsb4",  											// id
		new PurchaseWithMarket(CRISTALS_PACK_ID_4, 5.99));
	
	public static VirtualGood CRYSTALS_PACK_05_GOOD = new SingleUseVG (
		"Crystal Pack 05", 										// name
		"Crystal Pack 05 description", 							// description
		"crystalsb5",  											// id
		new PurchaseWithMarket(CRISTALS_PACK_ID_5, 10.99));
	
	/// <summary>
	/// Prices rise with the pack number, from 0.99 for pack 1 to 20.99 for pack 6.
	/// </summary>
	public static VirtualGood CRYSTALS_PACK_06_GOOD = new SingleUseVG (
		"Crystal Pack 06", 										// name
		"Crystal Pack 06 description", 							// description
		"crystalsb6",  											// id
		new PurchaseWithMarket(CRISTALS_PACK_ID_6, 20.99));

	/// <summary>
	/// Item ids of the six goods, the same strings passed to each SingleUseVG above.
	/// </summary>
	public const string CRISTALS_PACK_ITEM_ID_1 = "crystalsb1";
	public const string CRISTALS_PACK_ITEM_ID_2 = "crystalsb2";
	public const string CRISTALS_PACK_ITEM_ID_3 = "crystalsb3";
	public const string CRISTALS_PACK_ITEM_ID_4 = "crystalsb4";
	public const string CRISTALS_PACK_ITEM_ID_5 = "crystalsb5";
	public const string CRISTALS_PACK_ITEM_ID_6 = "crystalsb6";
		

	/// <summary>
	/// No virtual currency is defined, so this returns an empty array rather than null.
	/// </summary>
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{};
	}
	
	/// <summary>
	/// Lists all six packs in pack order, reusing the same static instances on every call.
	/// </summary>
	public VirtualGood[] GetGoods() {
		return new[]{CRYSTALS_PACK_01_GOOD, CRYSTALS_PACK_02_GOOD, CRYSTALS_PACK_03_GOOD, CRYSTALS_PACK_04_GOOD, CRYSTALS_PACK_05_GOOD, CRYSTALS_PACK_06_GOOD};
	}
	
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{};
	}
	
	/// <summary>
	/// Returns only the general category. It is declared after this method, but as a static field
	/// it is set up before any instance call can use it.
	/// </summary>
	public VirtualCategory[] GetCategories() {
		return new[]{GENERAL_CATEGORY};
	}
	
	/** Virtual Categorys **/
	
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory (
		"General", new List<string> (new[]{"general"})
		);
	
}
