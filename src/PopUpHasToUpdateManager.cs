/*
 * Activates the update pop-up, passes the chosen update kind to its button script, and sets the
 * title from the matching locale string.
 */
using UnityEngine;

public class PopUpHasToUpdateManager : MonoBehaviour
{
    public enum UpdateType
    {
        CLIENT,
        FILES
    }

    public OnClickButtonUpdate scriptOnClickButtonUpdate;
    public UILabel labelTittle;

    public void setUpdateType(UpdateType type)
    {
        // Activating first makes the pop-up visible even when it is called on a hidden object.
        gameObject.SetActive(true);
        scriptOnClickButtonUpdate.type = type;
        if (type == UpdateType.CLIENT)
        {
            labelTittle.text = LocaleManager.Instance.getString("has_to_update_client");
        } else if (type == UpdateType.FILES)
        {
            labelTittle.text = LocaleManager.Instance.getString("has_to_update_files");
        }
        
    }
}
