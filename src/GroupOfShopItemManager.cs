/*
 * Fills a grid with one shop group. It optionally clears existing children, takes the first Shop
 * group whose Type matches, and adds a header followed by one row per Shop_item. Each row is named
 * by its position, has its buy button wired to the shared NextStepInventoryAndShopManager, and
 * shows one of three prices: a market price from Server_api for hard currency, a localized "free"
 * label for price 0, or the number with the currency sprite.
 */
using UnityEngine;

public class GroupOfShopItemManager : MonoBehaviour {

	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;

	public GameObject	prefabShopHeader;
	public GameObject	prefabShopItem;

	public void generateGroupOfShopItem (GameObject gameObjectGrid, Runemals_object.enum_type_object type, bool hasToRemovePreviousGroupOfShopItems) {
		if (hasToRemovePreviousGroupOfShopItems) {
			Transform gameObjectGridTransform = gameObjectGrid.transform;		
			// Delete old shops
			for (int i = gameObjectGridTransform.childCount - 1; i >= 0; i--) {		
				NGUITools.DestroyImmediate(gameObjectGridTransform.GetChild(i).gameObject);
			}
		}
		// A group of this type must exist in Array_shop; only the first match is used.
		int index = System.Array.FindIndex(Singleton<Shop>.Instance.Array_shop, x => x.Type == type);
		Group_of_shop_items groupOfShopItem = Singleton<Shop>.Instance.Array_shop[index];
		// Header
		Transform header = NGUITools.AddChild(gameObjectGrid, prefabShopHeader).transform;
		header.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = groupOfShopItem.Sprite_name;
		header.FindChild("NameLabel").GetComponent<UILabel>().text = Singleton<LocaleManager>.Instance.getString(groupOfShopItem.Id_text);
		// Shop items
		for (int i = 0; i < groupOfShopItem.Shop_items.Length; i++) {
			Shop_item shopItem = groupOfShopItem.Shop_items[i];
			Transform shopItemTransform = NGUITools.AddChild(gameObjectGrid, prefabShopItem).transform;
			// Item 2 of group 3 is named "3,2", giving its position in Array_shop.
			shopItemTransform.name = index.ToString() + "," + i.ToString();
			// Shop item sprite
			shopItemTransform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = shopItem.Sprite_name;
			// Shop item quantity
			shopItemTransform.FindChild("QuantityLabel").GetComponent<UILabel>().text = "x " + shopItem.Quantity_purchase.ToString();
			// Button Buy
			shopItemTransform.FindChild("ButtonBuy").FindChild("Background").GetComponent<OnClickButtonBuy>().scriptNextStepInventoryAndShopManager = scriptNextStepInventoryAndShopManager;			
			// Crystal price
			if (shopItem.Type_currency == Shop_item.enum_type_currency.HARD_CURRENCY) {
				// Hard currency shows only the crystal label and hides the coin sprite and label.
				shopItemTransform.FindChild("PriceLabelCrystal").GetComponent<UILabel>().text = Singleton<Server_api>.Instance.marketPrice(shopItem.Product_id);
				shopItemTransform.FindChild("PriceSprite").gameObject.SetActive(false);
				shopItemTransform.FindChild("PriceLabel").gameObject.SetActive(false);
			// Coins or potions price
			} else {
				if (shopItem.Price == 0) {
					shopItemTransform.FindChild("PriceLabel").GetComponent<UILabel>().text = Singleton<LocaleManager>.Instance.getString("free");
					shopItemTransform.FindChild("PriceSprite").gameObject.SetActive(false);
					shopItemTransform.FindChild("PriceLabelCrystal").gameObject.SetActive(false);
				} else {
					shopItemTransform.FindChild("PriceLabel").GetComponent<UILabel>().text = shopItem.Price.ToString();
					// The currency enum value indexes the sprite array.
					shopItemTransform.FindChild("PriceSprite").GetComponent<UISprite>().spriteName = Singleton<Currencies_sprites>.Instance.Array[(int)shopItem.Type_currency];
					shopItemTransform.FindChild("PriceLabelCrystal").gameObject.SetActive(false);
				}
			}
		}
	}
}
