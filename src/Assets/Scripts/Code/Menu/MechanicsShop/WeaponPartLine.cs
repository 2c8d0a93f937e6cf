/*
 * Row for one weapon part. Set stores its number and GameObject and takes the icon sprite from
 * that object's name. A click passes the row to SimulationWindow.Instance, and ApplyBack sets the
 * background and lock overlay.
 */
using UnityEngine;

public class WeaponPartLine : MonoBehaviour
{
    public UILabel  Name;
    public GameObject ControllingItem;
    public UISprite Back;
    public UISprite Icon;
    public int Number;
    public GameObject Lock;
	public void OnClick()
    {
        SimulationWindow.Instance.SetItem(this);
    }

    public void Set(GameObject _object, int _num)
    {
        Number = _num;
        ControllingItem = _object;
        Icon.spriteName = _object.name;
    }

    public void ApplyBack(string _name, bool _lock = false)
    {
        Back.spriteName = _name;
        Lock.SetActive(_lock);
    }
}
