/*
 * Buys a damage upgrade and a second gun, checks the money and the stored levels after a restart,
 * then checks the refusals: too little money and the top damage level.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    const string Damage = "UI Root/Shop/DAMAGE";
    /// <summary>
    /// The second grid line of the same name is addressed with the [2] suffix.
    /// </summary>
    const string Gun01 = "UI Root/Shop/Grid/Line(Clone)", Gun02 = "UI Root/Shop/Grid/Line(Clone)[2]";

    [Fact]
    public void AnUpgradeAndABoughtWeaponAreKeptAfterARestart()
    {
        Session game = new Session();
        string screen = game.Run("click UI Root/MainMenu/Shop", "click " + Gun01, "click " + Damage, "screen");
        // The first damage level costs 100; after it is bought the next costs 250.
        Assert.Contains(Damage + "/BuyPanel/Cost: for 100", screen);

        // The money is set after the first screen, so the shown price comes from the shop and not
        // the balance.
        PlayerData.Money = 1000;
        screen = game.Run("click " + Damage + "/BuyPanel/Buy", "screen");
        Assert.Equal(1, WeaponBase.Instance.DamageValue.Level);
        Assert.Contains("Money: 900", screen);
        Assert.Contains(Damage + "/BuyPanel/Cost: for 250", screen);

        screen = game.Run("click " + Gun02, "screen");
        // Gun_02 costs 400: 900 − 400 = 500.
        Assert.Contains("label UI Root/Shop/BuyPanel/Cost: 400", screen);
        screen = game.Run("click UI Root/Shop/BuyPanel/Buy", "screen");
        Assert.Contains("Money: 500", screen);
        // Once bought, the gun's buy panel is gone and the gun is selected.
        Assert.DoesNotContain("UI Root/Shop/BuyPanel", screen);
        Assert.Equal("Gun_02", PlayerData.CurrentWeapon);

        game = game.Restart();
        Assert.True(PlayerData.HasWeapon("Gun_02"));
        game.Run("click UI Root/MainMenu/Shop", "click " + Gun01);
        // Gun_01 is selected again before the level is read, and the upgrade bought earlier is
        // still there.
        Assert.Equal(1, WeaponBase.Instance.DamageValue.Level);
    }

    [Fact]
    public void TooLittleMoneyShowsNeedMoneyAndTheTopLevelOffersNoUpgrade()
    {
        Session game = new Session();
        // The starting 50 is below the 100 upgrade, so the purchase is refused and the balance is
        // unchanged.
        string screen = game.Run("click UI Root/MainMenu/Shop", "click " + Damage, "click " + Damage + "/BuyPanel/Buy", "screen");
        Assert.Contains("NeedMoney/Message: Not enough money", screen);
        Assert.Equal(0, WeaponBase.Instance.DamageValue.Level);
        Assert.Equal(50, PlayerData.Money);

        game.Run("click UI Root/MoneyBar/NeedMoney/Close", "click " + Gun02, "click UI Root/Shop/BuyPanel/Buy");
        Assert.Contains("NeedMoney/Message", game.Run("screen"));
        Assert.False(PlayerData.HasWeapon("Gun_02"));
        Assert.Equal(50, PlayerData.Money);

        // Level 9 is written straight to the prefs key, and the shop then shows the maximum level
        // with no buy panel.
        PlayerPrefs.SetInt("Gun_01_Damage", 9);
        screen = game.Run("click UI Root/MoneyBar/NeedMoney/Close", "click " + Gun01, "screen");
        Assert.Contains(Damage + "/MessagePanel/Message: Maximum level", screen);
        Assert.DoesNotContain(Damage + "/BuyPanel", screen);
    }
}
