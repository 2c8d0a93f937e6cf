/*
 * Buys the silencer in the Simulation grid, fits it, fires with the handling test's slide and
 * trigger commands, takes it off, and checks after a restart that it is still owned.
 */
using Xunit;

public class PartsTests
{
    const string Silencer = "UI Root/Simulation/Grid/Line(Clone)";

    [Fact]
    public void TheSilencerIsBoughtFittedTakenOffAndKept()
    {
        Session game = new Session();
        PlayerData.Money = 1000;
        // The first click buys the part: 1000 − 700 leaves a price of 300, and the lock is gone.
        string screen = game.Run("click UI Root/MainMenu/Simulation", "wait 1", "click " + Silencer, "screen");
        Assert.Contains("Money: 700", screen);
        Assert.DoesNotContain(Silencer + "/Lock", screen);

        // A second click fits it, and a third removes it.
        Assert.Contains("active=True", game.Run("click " + Silencer, "inspect WeaponPoint/Gun_01/Silencer"));
        game.Run(HandlingTests.Slide);
        game.Run("wait 1");
        game.Run(HandlingTests.Trigger);
        screen = game.Run("wait 0.1", "screen");
        Assert.Contains("sound SilencedShoot", screen);
        Assert.DoesNotContain("sound Shoot", screen);

        Assert.Contains("active=False", game.Run("click " + Silencer, "inspect WeaponPoint/Gun_01/Silencer"));

        screen = game.Restart().Run("click UI Root/MainMenu/Simulation", "screen");
        // The \n makes the sprite name end exactly at weapon_part.
        Assert.Contains(Silencer + "/Back: weapon_part\n", screen);
        Assert.DoesNotContain(Silencer + "/Lock", screen);
    }
}
