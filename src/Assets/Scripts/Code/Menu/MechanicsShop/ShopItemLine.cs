/*
 * Shop row that stores a weapon number and icon, passes itself to ShopWindow.Instance on click,
 * and swaps its background sprite.
 */
using UnityEngine;

public class ShopItemLine : MonoBehaviour
{
    public int WeaponNumber;

    public UISprite Back;
    public UISprite Icon;

    public void Set(int _num, string _sprite)
    {
        WeaponNumber = _num;
        Icon.spriteName = _sprite;
    }
	
	public void OnClick()
    {
        ShopWindow.Instance.SetItem(this);
    }

    public void ApplyBack(string _name)
    {
        Back.spriteName = _name;
    }
}
