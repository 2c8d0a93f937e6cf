// Stand-in for NGUI's UILabel (NGUI): a widget showing a text.
using UnityEngine;

public class UILabel : UIWidget
{
    [SerializeField] private string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}
