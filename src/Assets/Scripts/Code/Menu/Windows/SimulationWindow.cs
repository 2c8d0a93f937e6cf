/*
 * Shows the player's current weapon, built by PlayerData.CreateWeapon, under WeaponPoint with one
 * line per weapon part, and lets each part be bought, fitted or removed. OnShow rebuilds the model
 * and every line each time it runs. SetItem acts on the part whose index the clicked line holds,
 * and ManuallyRefreshAllIcons redraws each line from its part's IsBought and IsUsed flags.
 * OnDisable destroys the model.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimulationWindow : WindowBase
{
    public static SimulationWindow Instance;

    public WeaponPartLine LinePrefab;
    public Transform Grid;
    public Transform WeaponPoint;
    public RotationController Rotation;

    private List<WeaponPartLine> _lines = new List<WeaponPartLine>();
    private WeaponBase _weapon;

    public void Awake()
    {
        Instance = this;
    }

    public override void OnShow()
    {
        base.OnShow();

        _weapon = PlayerData.CreateWeapon(true);
        _weapon.transform.parent = WeaponPoint;
        _weapon.transform.localPosition = Vector3.zero;
        _weapon.transform.localEulerAngles = Vector3.zero;

        Rotation.IsCanHit = true;

        // Lines from an earlier show are destroyed because the weapon, and with it its part list,
        // is rebuilt on each show.
        foreach (WeaponPartLine _line in _lines)
        {
            Destroy(_line.gameObject);
        }

        _lines.Clear();

        for (int i = 0; i < _weapon.WeaponParts.Count; i++)
        {
            WeaponPartLine _line = (WeaponPartLine)Instantiate(LinePrefab);
            _line.transform.parent = Grid;
            _line.transform.localPosition = Vector3.zero;
            _line.transform.localScale = Vector3.one;
            _line.gameObject.SetActive(true);
            // Index i ties the line to WeaponParts[i]; SetItem and ManuallyRefreshAllIcons read it
            // back as Number.
            _line.Set(_weapon.WeaponParts[i].Object, i);
            _line.Name.text = _weapon.WeaponParts[i].PartName;
            _lines.Add(_line);
        }

        ManuallyRefreshAllIcons();
    }

    public void SetItem(WeaponPartLine _line)
    {
        WeaponBase.WeaponPart _part = _weapon.WeaponParts[_line.Number];

        // One click does one thing: an unbought part is bought but not fitted, a fitted part is
        // removed, and a bought, unfitted part is fitted.
        if (!_part.IsBought)
        {
            if (PlayerData.Money < _part.MoneyCost)
            {
                MoneyBar.Instance.ShowNeedMoney();
                return;
            }

            PlayerData.Money -= _part.MoneyCost;
            _part.IsBought = true;
            _weapon.SaveParts();
        }
        else if (_part.IsUsed)
        {
            _weapon.RemovePart(_part.Object);
        }
        else
        {
            _weapon.ActivatePart(_part.Object);
        }

        ManuallyRefreshAllIcons();
    }

    public void ManuallyRefreshAllIcons()
    {
        for (int i = 0; i < _lines.Count; i++)
        {
            WeaponBase.WeaponPart _part = _weapon.WeaponParts[_lines[i].Number];
            _lines[i].ApplyBack(_part.IsUsed ? "weapon_part_used" : "weapon_part", !_part.IsBought);
        }
    }

    public void OnDisable()
    {
        if (_weapon != null)
        {
            _weapon.DestroyWeapon();
        }

        _weapon = null;
    }
}
