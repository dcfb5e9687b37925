/*
 * Buy button for a shop entry: after the animation it finds the item from the grandparent object's
 * name and passes it to the step manager.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonBuy : MonoBehaviour
{
    public ButtonAnimation scriptButtonAnimation;
    public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;

    IEnumerator OnClick()
    {
        yield return StartCoroutine(scriptButtonAnimation.play());

        // The name holds the header and item indices, e.g. "2,5" selects
        // Array_shop[2].Shop_items[5]; a non-numeric part makes int.Parse throw.
        string[] split = transform.parent.parent.name.Split(',');
        int indexHeader = int.Parse(split[0]);
        int indexItem = int.Parse(split[1]);

        Shop_item item = Singleton<Shop>.Instance.Array_shop[indexHeader].Shop_items[indexItem];

        scriptNextStepInventoryAndShopManager.onClickButtonBuy(item);
    }
}
