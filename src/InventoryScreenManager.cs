/*
 * Builds the inventory list. Awake updates anchors and adds one prefabInventory child per catalog
 * object, then setInventoryScreen fills child i from Array_objects[i]. Each row shows its sprite
 * and localized name with quantity, and its button becomes a blue use button or a yellow buy
 * button depending on canUseAtInventory. For health, rebirth and energy potions, the use button is
 * enabled only when it can act on current runemals or user energy. setInventoryScreen is public
 * and relies on the children already existing in catalog order.
 */
using UnityEngine;
using System.Linq;

public class InventoryScreenManager : MonoBehaviour {

	public UIPanel		panel;

	public GameObject	gameObjectGrid;
	public GameObject	prefabInventory;

	public	GameObject				gameObjectGridShopOfType;
	public	GroupOfShopItemManager	scriptGroupOfShopItemManager;

	public  GameObject gameObjectPanelGridPortraitRunemals;
	public	GameObject gameObjectScrollViewInventory;
	public UIPanel panelScrollViewGroupOfShopItems;
	public	GameObject gameObjectScrollViewGroupOfShopItems;

	public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;
	
	void Awake () {
		panel.UpdateAnchors();

		initializaInventoryScreen();
	}
	
	void initializaInventoryScreen () {	
		// Create gameobjects in gridInventory
		for (int i = 0; i < Singleton<Runemals_objects>.Instance.Array_objects.Length; i++) {
			// Children are created once here; later calls to setInventoryScreen reuse them by
			// index.
			NGUITools.AddChild(gameObjectGrid, prefabInventory);
		}
		setInventoryScreen();
	}
	
	public void	setInventoryScreen () {
		for (int i = 0; i < Singleton<Runemals_objects>.Instance.Array_objects.Length; i++) {
			Runemals_object runemalsObject = Singleton<Runemals_objects>.Instance.Array_objects[i];
			// Matches by child index, so the grid must hold at least Array_objects.Length children
			// in the same order.
			Transform runemalsObjectTransform = gameObjectGrid.transform.GetChild(i);
			runemalsObjectTransform.name = i.ToString();
			// Sprite
			runemalsObjectTransform.FindChild("TypeSprite").GetComponent<UISprite>().spriteName = runemalsObject.Sprite_name;
			// Name (quantity)
			runemalsObjectTransform.FindChild("NameLabel").GetComponent<UILabel>().text = Singleton<LocaleManager>.Instance.getString(runemalsObject.Id_text) + " (" + runemalsObject.Quantity + ")";
			// Button
			GameObject  buttonUse = runemalsObjectTransform.FindChild("ButtonUse").FindChild("Background").gameObject;
			OnClickButtonUse scriptButtonUse = buttonUse.GetComponent<OnClickButtonUse>();
			scriptButtonUse.scriptNextStepInventoryAndShopManager = scriptNextStepInventoryAndShopManager;
			scriptButtonUse.type = runemalsObject.Type_object;
			scriptButtonUse.subtype = runemalsObject.Subtype;
			// canUse mirrors canUseAtInventory, and the button sprite and foreground change with
			// it; usable types other than the three potions keep their current enabled state.
			if (runemalsObject.canUseAtInventory()) {
				// Use
				scriptButtonUse.canUse = true;
				buttonUse.GetComponent<UISprite>().spriteName = "resizable_button_blue";
				buttonUse.transform.FindChild("Foreground").GetComponent<UISprite>().spriteName = "use_potion";
				if (runemalsObject.Type_object == Runemals_object.enum_type_object.HEALTH_POTION) {
					SetEnabledButton scriptSetEnabledButton = buttonUse.GetComponent<SetEnabledButton>();
					// Enabled when some runemal is alive but below Default_hp_level; a runemal at
					// 0 hp does not count.
					if (Singleton<Runemals>.Instance.Dictionary_runemals.Values.Where(x => x.Hp > 0 && x.Hp < (x.Default_hp_level)).Count() > 0) {
						scriptSetEnabledButton.enable();
					} else {
						scriptSetEnabledButton.disable();
					}	
				} else if (runemalsObject.Type_object == Runemals_object.enum_type_object.REBIRTH_POTION) {
					SetEnabledButton scriptSetEnabledButton = buttonUse.GetComponent<SetEnabledButton>();
					// Enabled when any runemal has exactly 0 hp.
					if (Singleton<Runemals>.Instance.Dictionary_runemals.Values.Where(x => x.Hp == 0).Count() > 0) {
						scriptSetEnabledButton.enable();
					} else {
						scriptSetEnabledButton.disable();
					}	
				} else if (runemalsObject.Type_object == Runemals_object.enum_type_object.ENERGY_POTION) {
					SetEnabledButton scriptSetEnabledButton = buttonUse.GetComponent<SetEnabledButton>();
					// Enabled while energy is below the maximum.
					if (Singleton<User>.Instance.Energy < Singleton<User>.Instance.Max_energy) {
						scriptSetEnabledButton.enable();
					} else {
						scriptSetEnabledButton.disable();
					}	
				}
			} else {
				// Buy
				scriptButtonUse.canUse = false;
				buttonUse.GetComponent<UISprite>().spriteName = "resizable_button_yellow";
				buttonUse.transform.FindChild("Foreground").GetComponent<UISprite>().spriteName = "buy_button";
			}
		}
	}
}
