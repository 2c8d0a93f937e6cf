/*
 * Expandable row for one weapon parameter in the mechanics shop, chosen by ParameterType. The
 * static Opened field tracks the open row. Opening a row collapses and refreshes the previous one.
 * UpdateParameters sets the base slider to the current stat as a fraction of the PlayerData
 * maximum. While the row is open, it also shows the next level's value and cost, or a message once
 * the level cap is reached. Buy spends PlayerData.Money, raises the matching level on
 * WeaponBase.Instance, saves it and refreshes the row.
 */
using UnityEngine;

public class WeaponParametersLine : MonoBehaviour
{
    /// <summary>
    /// Row currently expanded, shared by every row, or null when none is open. Open replaces it;
    /// Close clears it only while it still points at this row.
    /// </summary>
    public static WeaponParametersLine Opened;
    public bool    IsOpen;
    public EWeaponPrameter ParameterType;
    public TweenColor ColorTween;
    public TweenScale ScaleTween;
    public UISlider BaseParameter;
    public UISlider UpgradeParameter;
    public UILabel  Cost;
    public GameObject BuyPanel;
    public GameObject MessagePanel;
    /// <summary>
    /// Toggles the row between open and closed, then refreshes it so the sliders match the new
    /// state.
    /// </summary>
    public void ChangeState()
    {
        if(IsOpen)
        {
            Close();
        }
        else
        {
            Open();
        }

        // Flipped only after Open or Close has run, because UpdateParameters below reads IsOpen to
        // decide whether to show the upgrade preview.
        IsOpen = !IsOpen;
        UpdateParameters();
    }

    public void Close()
    {
        // Clearing only when this row owns the slot means closing a row that was already replaced
        // does not drop the newer open row.
        if(Opened == this)
        {
            Opened = null;
        }

        ColorTween.PlayReverse();
        ScaleTween.PlayReverse();
    }

    public void Open()
    {
        // The previous row's IsOpen is cleared before its refresh, so its upgrade slider drops to
        // 0 before its tweens reverse.
        if(Opened != null)
        {
            Opened.IsOpen = false;
            Opened.UpdateParameters();
            Opened.Close();
        }

        ColorTween.PlayForward();
        ScaleTween.PlayForward();

        Opened = this;
    }

	/// <summary>
	/// Both sliders use the same scale: the stat divided by its PlayerData maximum. The upgrade
	/// slider is filled only for an open row.
	/// </summary>
	public void UpdateParameters () 
    {
	    switch (ParameterType)
        {
            case EWeaponPrameter.DAMAGE:
                BaseParameter.value = WeaponBase.Instance.Damage / PlayerData.MaximumDamage;
                break;
            case EWeaponPrameter.ACCURACY:
                BaseParameter.value = WeaponBase.Instance.Precision / PlayerData.MaximumPrecision;
                break;
            case EWeaponPrameter.AMMO:
                BaseParameter.value = WeaponBase.Instance.MaxAmmo / PlayerData.MaximumAmmo;
                break;
            case EWeaponPrameter.FIRE_RATE:
                BaseParameter.value = WeaponBase.Instance.FireRate / PlayerData.MaximumFireRate;
                break;
        }

        // Hidden by default; only the capped-level branches below turn it back on.
        MessagePanel.SetActive(false);

        if(IsOpen)
        {
            switch (ParameterType)
            {
                case EWeaponPrameter.DAMAGE:
                    Debug.Log("Damage: " + WeaponBase.Instance.Damage);
                    // Below level 9 the row previews level + 1 and shows its cost, so level 8
                    // previews level 9. At level 9 or above the preview is zeroed and MessagePanel
                    // replaces BuyPanel.
                    if (WeaponBase.Instance.DamageValue.Level < 9)
                    {
                        BuyPanel.SetActive(true);
                        // Next level's value on the same scale as the base slider, so the two bars
                        // can be compared directly.
                        UpgradeParameter.value = WeaponBase.Instance.DamageValue.GetValueForLevel(WeaponBase.Instance.DamageValue.Level + 1) / PlayerData.MaximumDamage;
                        Cost.text = "for " + WeaponBase.Instance.DamageValue.GetCostValue();
                    }
                    else
                    {
                        UpgradeParameter.value = 0;
                        MessagePanel.SetActive(true);
                        BuyPanel.SetActive(false);
                    }
                    break;
                case EWeaponPrameter.ACCURACY:
                    Debug.Log("Accuracy: " + WeaponBase.Instance.Precision);
                    if (WeaponBase.Instance.PrecisionValue.Level < 9)
                    {
                        BuyPanel.SetActive(true);
                        // Accuracy reads its next value through GetPrecisionForLevel, unlike the
                        // other three parameters.
                        UpgradeParameter.value = WeaponBase.Instance.PrecisionValue.GetPrecisionForLevel(WeaponBase.Instance.PrecisionValue.Level + 1) / PlayerData.MaximumPrecision;
                        Cost.text = "for " + WeaponBase.Instance.PrecisionValue.GetCostValue();
                    }
                    else
                    {
                        UpgradeParameter.value = 0;
                        MessagePanel.SetActive(true);
                        BuyPanel.SetActive(false);
                    }
                    break;
                case EWeaponPrameter.AMMO:
                    Debug.Log("Ammo: " + WeaponBase.Instance.MaxAmmo);
                    if (WeaponBase.Instance.AmmoValue.Level < 9)
                    {
                        BuyPanel.SetActive(true);
                        // The next ammo value is rounded up to a whole count before scaling.
                        UpgradeParameter.value = Mathf.CeilToInt(WeaponBase.Instance.AmmoValue.GetValueForLevel(WeaponBase.Instance.AmmoValue.Level + 1)) / PlayerData.MaximumAmmo;
                        Cost.text = "for " + WeaponBase.Instance.AmmoValue.GetCostValue();
                    }
                    else
                    {
                        UpgradeParameter.value = 0;
                        MessagePanel.SetActive(true);
                        BuyPanel.SetActive(false);
                    }
                    break;
                case EWeaponPrameter.FIRE_RATE:
                    Debug.Log("Fire Rate: " + WeaponBase.Instance.FireRate);
                    if (WeaponBase.Instance.FireRateValue.Level < 9)
                    {
                        BuyPanel.SetActive(true);
                        UpgradeParameter.value = WeaponBase.Instance.FireRateValue.GetValueForLevel(WeaponBase.Instance.FireRateValue.Level + 1) / PlayerData.MaximumFireRate;
                        Cost.text = "for " + WeaponBase.Instance.FireRateValue.GetCostValue();
                    }
                    else
                    {
                        UpgradeParameter.value = 0;
                        MessagePanel.SetActive(true);
                        BuyPanel.SetActive(false);
                    }
                    break;
            }
        }
        else
        {
            // Collapsed rows show no upgrade preview.
            UpgradeParameter.value = 0;
        }
    }

    /// <summary>
    /// If the player has too little money, the need-money popup is shown and the method returns
    /// without a refresh. Otherwise the cost is subtracted before Level is raised, so the price
    /// charged is the one read before the level changes.
    /// </summary>
    public void Buy()
    {
        switch (ParameterType)
        {
            case EWeaponPrameter.DAMAGE:
                if(PlayerData.Money < WeaponBase.Instance.DamageValue.GetCostValue())
                {
                    MoneyBar.Instance.ShowNeedMoney();
                    return;
                }
                // A purchase happens only below level 10. At 10 or above no money is taken, and
                // only the refresh below runs.
                if (WeaponBase.Instance.DamageValue.Level < 10)
                {
                    PlayerData.Money -= WeaponBase.Instance.DamageValue.GetCostValue();
                    WeaponBase.Instance.DamageValue.Level++;
                    // Persists the raised level right after the change.
                    WeaponBase.Instance.DamageValue.Save(string.Empty);
                }
                break;
            case EWeaponPrameter.ACCURACY:
                if (PlayerData.Money < WeaponBase.Instance.PrecisionValue.GetCostValue())
                {
                    MoneyBar.Instance.ShowNeedMoney();
                    return;
                }
                if (WeaponBase.Instance.PrecisionValue.Level < 10)
                {
                    PlayerData.Money -= WeaponBase.Instance.PrecisionValue.GetCostValue();
                    WeaponBase.Instance.PrecisionValue.Level++;
                    WeaponBase.Instance.PrecisionValue.Save(string.Empty);
                }
                break;
            case EWeaponPrameter.AMMO:
                if (PlayerData.Money < WeaponBase.Instance.AmmoValue.GetCostValue())
                {
                    MoneyBar.Instance.ShowNeedMoney();
                    return;
                }
                if (WeaponBase.Instance.AmmoValue.Level < 10)
                {
                    PlayerData.Money -= WeaponBase.Instance.AmmoValue.GetCostValue();
                    WeaponBase.Instance.AmmoValue.Level++;
                    WeaponBase.Instance.AmmoValue.Save(string.Empty);
                }
                break;
            case EWeaponPrameter.FIRE_RATE:
                if (PlayerData.Money < WeaponBase.Instance.FireRateValue.GetCostValue())
                {
                    MoneyBar.Instance.ShowNeedMoney();
                    return;
                }
                if (WeaponBase.Instance.FireRateValue.Level < 10)
                {
                    PlayerData.Money -= WeaponBase.Instance.FireRateValue.GetCostValue();
                    WeaponBase.Instance.FireRateValue.Level++;
                    WeaponBase.Instance.FireRateValue.Save(string.Empty);
                }
                break;
        }

        // Redraws the base value and the next preview or cap message after a purchase.
        UpdateParameters();
    }
}
