/*
 * Awake refreshes the panel's anchors, then has scriptGroupOfShopItemManager build one group per
 * entry of the Shop singleton's Array_shop into gameObjectGrid, in array order, passing each
 * entry's Type and false.
 */
using UnityEngine;

public class ShopScreenManager : MonoBehaviour {
    public UIPanel panel;

    public GameObject gameObjectGrid;

    public GroupOfShopItemManager scriptGroupOfShopItemManager;
    public GroupOfShopItemManager scriptGroupOfShopItemManagerOfOneType;

    public GameObject prefabShopHeader;
    public GameObject prefabShopItem;
    
    

	void Awake () {
        panel.UpdateAnchors();
        for (int i = 0; i < Singleton<Shop>.Instance.Array_shop.Length; i++)
        {
            scriptGroupOfShopItemManager.generateGroupOfShopItem(gameObjectGrid, Singleton<Shop>.Instance.Array_shop[i].Type, false);
        }
	}
}
