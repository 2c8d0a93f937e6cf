// Stand-in for NGUI's UISprite (NGUI): a widget showing a sprite of the atlas by name.
using UnityEngine;

public class UISprite : UIWidget
{
    [SerializeField] private string mSpriteName = "";

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
