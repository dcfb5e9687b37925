/*
 * Back button for the inventory and shop screen: after the press animation, close hands off to the
 * step manager's back handler, and close can also be called through ClosePopUp without the
 * animation.
 */
using UnityEngine;
using System.Collections;

public class OnClickButtonBackInventoryAndShop : ClosePopUp
{
    public ButtonAnimation scriptButtonAnimation;
    public NextStepInventoryAndShopManager scriptNextStepInventoryAndShopManager;

    public IEnumerator OnClick()
    {
        yield return StartCoroutine(scriptButtonAnimation.play());

        close();
    }

    public override void close()
    {
        scriptNextStepInventoryAndShopManager.onClickButtonBackInventoryAndShop();
    }
}
