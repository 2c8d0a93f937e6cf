/*
 * Changes options through the UI, restarts on the same prefs file and checks the printed screen
 * for the stored settings and the music state. Restart keeps the prefs path, so only saved values
 * survive.
 */
using Xunit;

public class OptionsTests
{
    const string Options = "UI Root/Options/";

    [Fact]
    public void OptionsAreAppliedAndReadBackAfterARestart()
    {
        Session game = new Session();
        // The four toggles are clicked once each, and the sensitivity slider is set to 0.8.
        string screen = game.Run("click UI Root/MainMenu/Options", "click " + Options + "Control", "click " + Options + "InvertY",
            "slide " + Options + "Sensivity 0.8", "click " + Options + "Sound", "click " + Options + "Music", "screen");
        // Music stops at once, before any restart.
        Assert.DoesNotContain("sound music", screen);

        // inspect prints the slider's fields, where value=0.8 must appear.
        screen = game.Restart().Run("click UI Root/MainMenu/Options", "screen", "inspect " + Options + "Sensivity");
        Assert.Contains(Options + "Control/Background", screen);
        Assert.Contains(Options + "InvertY/Checkmark", screen);
        Assert.Contains(Options + "Sound/Background", screen);
        Assert.Contains(Options + "Music/Background", screen);
        Assert.Contains("value=0.8", screen);
        Assert.DoesNotContain("sound music", screen);
    }

    [Fact]
    public void TheMoneyBarSoundButtonSilencesTheGameAcrossARestart()
    {
        Session game = new Session();
        string screen = game.Run("click UI Root/MoneyBar/Sound", "screen");
        Assert.Contains("sprite UI Root/MoneyBar/Sound: Music_Off", screen);
        Assert.DoesNotContain("sound music", screen);

        // The money-bar button switches off both the Sound and the Music options, which are read
        // back after the restart.
        screen = game.Restart().Run("click UI Root/MainMenu/Options", "screen");
        Assert.DoesNotContain("sound music", screen);
        Assert.Contains(Options + "Sound/Background", screen);
        Assert.Contains(Options + "Music/Background", screen);
        Assert.Contains("sprite UI Root/MoneyBar/Sound: Music_Off", screen);
    }
}
