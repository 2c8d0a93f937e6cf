/*
 * Checks server-driven shop data, the banner position and two editor menu commands. The damage
 * test copies server.json with changed numbers and compares it with a boot that has no server
 * file.
 */
using System;
using System.IO;
using Xunit;

public class ServerTests
{
    static float DamageRow(Session game)
    {
        game.Run("click UI Root/MainMenu/Shop");
        // The first shop row holds the damage value scaled by the maximum.
        return ShopWindow.Instance.ParametersLines[0].BaseParameter.value;
    }

    [Fact]
    public void ServerDataSetsTheDamageRowAndItsScaleWithoutItThePrefabStands()
    {
        // A temporary copy has Gun_01 damage raised from 25 to 70 and the maximum raised from 350
        // to 700.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        File.WriteAllText(file, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "server.json"))
            .Replace("\"Gun_01\", \"Damage\": \"25\"", "\"Gun_01\", \"Damage\": \"70\"")
            .Replace("\"maximum\", \"Damage\": \"350\"", "\"maximum\", \"Damage\": \"700\""));
        // 70/700 = 0.1 is compared to four decimals; with no server file the row is 25/350 ≈
        // 0.0714.
        Assert.Equal(70f / 700, DamageRow(new Session(server: file)), 4);
        Assert.Equal(25f / 350, DamageRow(new Session(server: null)), 4);
    }

    [Fact]
    public void TheBannerIsShownAboveTheBottomOfTheScreen()
    {
        Assert.Contains("banner 320,0 shown", new Session().Run("screen"));
    }

    [Fact]
    public void EditorMenusFindTheWeaponsAndDoubleTheLights()
    {
        Session game = new Session();
        // The database is cleared first, so the ten listed weapons come from the menu command.
        WeaponController.Instance.WeaponDatabase.Clear();
        string output = game.Run("menu WeaponController Find Weapons", "menu Lights Set x2 Intensivity",
            "inspect WeaponController", "inspect Lights/Key Light", "inspect Lights/Fill Light");
        Assert.Contains("WeaponDatabase=[10: Gun_01, Gun_02, Rifle_01, Rifle_02, Uzi_01, Uzi_02, Shotgun_01, Shotgun_02, Machinegun_01, Revolver_01]", output);
        Assert.Contains("Light: enabled=True intensity=2\n", output);
        Assert.Contains("Light: enabled=True intensity=1\n", output);
    }
}
