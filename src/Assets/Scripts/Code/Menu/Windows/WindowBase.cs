/*
 * Base for menu windows: OnShow activates the window's object, and subclasses extend it.
 */
using UnityEngine;

public class WindowBase : MonoBehaviour
{
    public virtual void OnShow()
    {
        gameObject.SetActive(true);
    }
}
