/*
 * A first start on a new prefs file shows the main menu with 50 money and music, and the first
 * weapon has no parts.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartShowsTheMainMenuWithFiftyAndMusic()
    {
        string screen = new Session().Run("screen");
        Assert.Contains("scene Main", screen);
        Assert.Contains("sprite UI Root/MainMenu/Shop", screen);
        Assert.Contains("label UI Root/MoneyBar/Money: 50", screen);
        Assert.Contains("sound music", screen);
        Assert.Empty(PlayerData.Weapons[0].WeaponParts);
    }
}
