/*
 * Lists every weapon in WeaponController's database as a shop line, shows the selected weapon's
 * model under WeaponPoint and sells weapons the player does not own. OnShow builds the lines once
 * and selects the one matching PlayerData.CurrentWeapon. SetItem swaps the model and calls
 * Refresh, which highlights the active line, updates the parameter lines and shows the buy panel
 * only for unowned weapons. BuyWeapon spends money, stores the weapon and its part names in
 * PlayerData, and saves.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopWindow : WindowBase
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened ShopWindow.
    /// </summary>
    public static ShopWindow Instance;

    public ShopItemLine LinePrefab;
    public Transform Grid;
    public Transform WeaponPoint;
    public WeaponParametersLine[] ParametersLines;
    public GameObject BuyPanel;
    public UILabel CostLabel;

    private List<ShopItemLine> _lines = new List<ShopItemLine>();
    private ShopItemLine _activeLine;
    private WeaponBase _weapon;

    public void Awake()
    {
        Instance = this;
    }

    public override void OnShow()
    {
        base.OnShow();

        // Lines are built only on the first show and reused afterwards, so database entries added
        // later get no line.
        if (_lines.Count == 0)
        {
            for (int i = 0; i < WeaponController.Instance.WeaponDatabase.Count; i++)
            {
                ShopItemLine _line = (ShopItemLine)Instantiate(LinePrefab);
                _line.transform.parent = Grid;
                _line.transform.localPosition = Vector3.zero;
                _line.transform.localScale = Vector3.one;
                _line.gameObject.SetActive(true);
                // The line keeps index i, which SetItem uses to find the weapon in the database
                // again.
                _line.Set(i, WeaponController.Instance.WeaponDatabase[i].name);
                _lines.Add(_line);
            }
        }

        // Line i matches database entry i because both follow the same order; if no name matches,
        // no weapon is selected.
        for (int i = 0; i < _lines.Count; i++)
        {
            if (WeaponController.Instance.WeaponDatabase[i].name == PlayerData.CurrentWeapon)
            {
                SetItem(_lines[i]);
            }
        }
    }

    public void SetItem(ShopItemLine _line)
    {
        DestroyWeapon();

        GameObject _weaponGO = WeaponController.Instance.CreateWeaponByName(WeaponController.Instance.WeaponDatabase[_line.WeaponNumber].name);
        _weaponGO.transform.parent = WeaponPoint;
        _weaponGO.transform.localPosition = Vector3.zero;
        _weaponGO.transform.localEulerAngles = Vector3.zero;

        _weapon = _weaponGO.GetComponent<WeaponBase>();
        _activeLine = _line;

        Refresh();
    }

    public void BuyWeapon()
    {
        // A weapon must already be set by SetItem. With 100 money and a cost of 150, only the
        // need-money notice shows.
        if (PlayerData.Money < _weapon.MoneyCost)
        {
            MoneyBar.Instance.ShowNeedMoney();
            return;
        }

        PlayerData.Money -= _weapon.MoneyCost;

        PlayerWeapon _playerWeapon = new PlayerWeapon();
        _playerWeapon.WeaponName = _weapon.name;
        _playerWeapon.WeaponParts = new List<string>();

        foreach (WeaponBase.WeaponPart _part in _weapon.WeaponParts)
        {
            _playerWeapon.WeaponParts.Add(_part.Object.name);
        }

        PlayerData.Weapons.Add(_playerWeapon);
        PlayerData.CurrentWeapon = _playerWeapon.WeaponName;
        PlayerData.SaveData();

        Refresh();
    }

    public void OnDisable()
    {
        DestroyWeapon();
    }

    private void Refresh()
    {
        for (int i = 0; i < _lines.Count; i++)
        {
            _lines[i].ApplyBack(_lines[i] == _activeLine ? "weapon_slot_selected" : "weapon_slot");
        }

        for (int i = 0; i < ParametersLines.Length; i++)
        {
            ParametersLines[i].UpdateParameters();
        }

        // Selecting an owned weapon also makes it current; an unowned one leaves CurrentWeapon as
        // it is and shows its cost instead.
        if (PlayerData.HasWeapon(_weapon.name))
        {
            PlayerData.CurrentWeapon = _weapon.name;
            BuyPanel.SetActive(false);
        }
        else
        {
            CostLabel.text = _weapon.MoneyCost.ToString();
            BuyPanel.SetActive(true);
        }
    }

    private void DestroyWeapon()
    {
        if (_weapon != null)
        {
            _weapon.DestroyWeapon();
        }

        _weapon = null;
    }
}
