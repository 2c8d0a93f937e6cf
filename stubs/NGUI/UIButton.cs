// Stand-in for NGUI's UIButton (NGUI): runs its onClick delegates when clicked while enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] private string mNormalSprite = "";

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.spriteName = value;
            }
        }
    }

    public void OnClick()
    {
        // This stub checks only enabled; NGUI's UIButton also checks its collider.
        if (enabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}
