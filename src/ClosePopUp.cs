/*
 * Base for pop-up closers; its close does nothing until a subclass overrides it.
 */
using UnityEngine;

public class ClosePopUp : MonoBehaviour
{
    public virtual void close()
    {
    }
}
