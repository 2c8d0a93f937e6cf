using UnityEngine;
using Xunit;

public class LevelSelectTests
{
    const string Levels = "UI Root/SelectLocation/Levels/";

    /// <summary>
    /// Keys are zero-based, so levels = 10 gives btLevel_1 to btLevel_10 three stars each.
    /// </summary>
    static void SavePistolStars(int levels)
    {
        for (int level = 0; level < levels; level++) PlayerPrefs.SetInt("weapon_PISTOL_Location0_Level" + level, 3);
    }

    [Fact]
    public void OnlyLevelOneIsOpenAtFirstAndTheLastLevelOpensTheSecondLocation()
    {
        Session game = new Session();
        // Clicking the locked level 3 and the locked second location changes nothing, so level 1
        // stays selected.
        string screen = game.Run("click UI Root/MainMenu/Play", "click " + Levels + "btLevel_3", "click UI Root/SelectLocation/Locations/btLocation2", "screen");
        Assert.DoesNotContain(Levels + "btLevel_1/Locked", screen);
        Assert.Contains("sprite " + Levels + "btLevel_2/Locked: lock", screen);
        Assert.Contains("sprite " + Levels + "btLevel_1: location_slot_selected", screen);
        // The "\n" pins the exact sprite name, so "location_slot_selected" does not match.
        // Dropping "\r" keeps this working with CRLF output.
        Assert.Contains("sprite " + Levels + "btLevel_3: location_slot\n", screen.Replace("\r", ""));
        Assert.Contains("label UI Root/SelectLocation/LockedPanel/Text: Location is locked", screen);
        Assert.Contains("label UI Root/SelectLocation/LocationName: Factory Small", screen);

        // Stars on levels 1 to 10 open level 11 but not 12, and the second location stays locked.
        SavePistolStars(10);
        game = game.Restart();
        screen = game.Run("click UI Root/MainMenu/Play", "click UI Root/SelectLocation/Locations/btLocation2", "screen");
        Assert.DoesNotContain(Levels + "btLevel_11/Locked", screen);
        Assert.Contains(Levels + "btLevel_12/Locked", screen);
        Assert.Contains("sprite " + Levels + "btLevel_10/Star3: star_fiiled", screen);
        Assert.Contains("label UI Root/SelectLocation/LockedPanel/Text: Location is locked", screen);

        // With all 21 levels starred, the menu opens on level 21 and the second location unlocks.
        SavePistolStars(21);
        game = game.Restart();
        Assert.Contains("sprite " + Levels + "btLevel_21: location_slot_selected", game.Run("click UI Root/MainMenu/Play", "screen"));
        screen = game.Run("click UI Root/SelectLocation/Locations/btLocation2", "screen");
        Assert.Contains("label UI Root/SelectLocation/LocationName: Factory Big", screen);
        Assert.DoesNotContain("LockedPanel", screen);
    }

    [Fact]
    public void PistolLevelSevenNeedsTheSilencerFittedAndLevelTenTheLaser()
    {
        Session game = new Session();
        // Nine starred levels make 7 and 10 reachable, so the only thing blocking them is the
        // missing part.
        SavePistolStars(9);
        string screen = game.Run("click UI Root/MainMenu/Play", "click " + Levels + "btLevel_7", "click UI Root/SelectLocation/btPlay", "screen");
        Assert.Contains("label UI Root/SelectLocation/Message/Label: You need use Silencer to play this level", screen);
        Assert.Contains("label UI Root/SelectLocation/NeedPanel/Text: You need use Silencer to play this level", screen);
        // Play is refused, so the scene stays Main.
        Assert.Contains("scene Main", screen);
        Assert.Contains("You need use Laser aim to play this level", game.Run("click " + Levels + "btLevel_10", "screen"));

        PlayerPrefs.SetInt("WeaponPart_Gun_01_SILENCER_Bought", 1);
        // A part that is bought but not in use gives a different message from one not bought.
        Assert.Contains("You need equip Silencer", game.Run("click " + Levels + "btLevel_7", "screen"));
        PlayerPrefs.SetInt("WeaponPart_Gun_01_SILENCER_Used", 1);
        // Level 8 is picked first so that level 7 is selected anew with the silencer now in use.
        screen = game.Run("click " + Levels + "btLevel_8", "click " + Levels + "btLevel_7", "click UI Root/SelectLocation/btPlay", "screen");
        Assert.Contains("scene LocationFactorySmall1", screen);
    }
}
