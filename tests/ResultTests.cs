/*
 * Checks how a level's counters become money, score, stars and saved results. The first test plays
 * level one with the autoplayer, and the last checks that saves are kept per location. Result
 * skips play: at level 5 it sets the enemy count and feeds GameLogic counters shot by shot,
 * completes the level and reads the result window after 2.1 s.
 */
using UnityEngine;
using Xunit;

public class ResultTests
{
    [Fact]
    public void PlayedLevelOneIsSavedAndReadBackAfterANewStart()
    {
        Session game = new Session();
        game.Run("click UI Root/MainMenu/Play", "click UI Root/SelectLocation/Levels/btLevel_1");
        LevelTests.PlayToTheEnd(game);
        GUIGameResult result = GUIManager.Instance.guiGameResult;
        // Money on the money bar is the starting 50 plus what the result shows as earned.
        int score = int.Parse(result.labelScore.text), money = 50 + int.Parse(result.labelMoney.text);
        float time = Saves.CurrentLocationSaves.CurrentLevelTime;
        Assert.True(score > 0 && time > 0);
        // On a first play the best score equals the score.
        Assert.Equal(result.labelScore.text, result.labelBestScore.text);
        string screen = game.Run("wait 1", "click UI Root/Result/Container/Menu", "wait 2", "screen");
        Assert.Contains("scene Main", screen);
        Assert.Contains("sprite UI Root/Simulation/Background", screen);
        Assert.Contains("label UI Root/MoneyBar/Money: " + money, screen);

        game = game.Restart();
        screen = game.Run("click UI Root/MainMenu/Play", "screen");
        Assert.Contains("label UI Root/MoneyBar/Money: " + money, screen);
        Assert.Contains("sprite UI Root/SelectLocation/Levels/btLevel_1/Star1: star_fiiled", screen);
        Assert.DoesNotContain("btLevel_2/Locked", screen);
        Saves.CurrentLevelIndex = 0;
        Assert.Equal(score, Saves.CurrentLocationSaves.CurrentLevelScore);
        Assert.Equal(time, Saves.CurrentLocationSaves.CurrentLevelTime);
    }

    // level 5 with ten targets shown unless told otherwise and a best time of 30 s: the counters as the shots of a played level leave them, then the result
    static GUIGameResult Result(int kills, int shots, int hits, int hostages, int targets = 10)
    {
        Session game = new Session();
        game.Run("click UI Root/MainMenu/Play");
        Saves.CurrentLevelIndex = 4;
        // A best time of 30 s is stored before the level loads, and a failed result must leave it
        // unchanged.
        Saves.CurrentLocationSaves.CurrentLevelTime = 30;
        game.Run("load LocationFactorySmall2");
        GameLogic logic = GameLogic.Instance;
        TargetController zombie = null;
        // A single TYPE1 zombie is passed to every kill.
        Engine.Prefab("zombie", go => (zombie = go.AddComponent<TargetController>()).targetType = TargetType.TYPE1);
        // The targets argument overrides the enemy count and becomes the divisor of the kill
        // worth.
        logic.enemyCount = targets;
        for (int i = 0; i < shots; i++)
        {
            // In each shot the counters are reset after the shot; the first hits shots hit, the
            // first kills kill and the first hostages hit a hostage, while later shots only miss.
            logic.onPlayerShoot();
            logic.setCountersToOneShot();
            if (i < hits) logic.onTargetHit();
            if (i < kills) logic.onEnemyKill(false, zombie);
            if (i < hostages) logic.onHostageKilled();
        }
        logic.onLevelComplete();
        game.Run("wait 2.1");
        return GUIManager.Instance.guiGameResult;
    }

    [Fact]
    public void SevenKillsOfTenPassAndTheHostagePenaltyAndAccuracyBonusSetTheMoney()
    {
        // (250 + 125 * 4) / 10 per kill, - 300 per hostage, + 50 * accuracy
        GUIGameResult result = Result(7, 7, 7, 0);
        // 7 kills × 75 = 525, plus 50 × 7/7 accuracy = 575.
        Assert.False(result.containerFiled.activeSelf);
        Assert.Equal("575", result.labelMoney.text);
        Assert.Equal("77", result.labelScore.text);
        Assert.Equal("7/10", result.labelTargets.text);
        // One hostage: 525 − 300 + 50 = 275.
        Assert.Equal("275", Result(7, 7, 7, 1).labelMoney.text);
        // 7 hits of 14 shots halve the bonus: 525 + 25 = 550.
        Assert.Equal("550", Result(7, 14, 7, 0).labelMoney.text);
        // 750 / 14 per kill is not cut to a whole number
        Assert.Equal("585", Result(10, 10, 10, 0, 14).labelMoney.text);

        // Six kills of ten fail, where seven pass.
        result = Result(6, 6, 6, 0);
        Assert.True(result.containerFiled.activeSelf);
        Assert.Equal("FAILED", result.labelScore.text);
        Assert.Equal("25", result.labelMoney.text);
        Assert.False(result.star1.gameObject.activeSelf);
        Assert.False(result.newRecordContainer.gameObject.activeSelf);
        // A failed level stores a score of 0 and keeps the best time.
        Assert.Equal(0, Saves.CurrentLocationSaves.CurrentLevelScore);
        Assert.Equal(30f, Saves.CurrentLocationSaves.CurrentLevelTime);
        // Three hostages fail the level even with all ten kills.
        Assert.True(Result(10, 10, 10, 3).containerFiled.activeSelf);
    }

    [Fact]
    public void StarsFollowTheScoreAgainstAllTheTargetsWorth()
    {
        // 7 kills worth 77; the score is 77 times the accuracy: 3 stars from 52, 2 from 26
        GUIGameResult result = Result(7, 7, 7, 0);
        Assert.True(result.star3.gameObject.activeSelf);
        result = Result(7, 14, 7, 0);
        // 77 × 7/14 = 38.5 shows as 38, between 26 and 52, so two stars.
        Assert.Equal("38", result.labelScore.text);
        Assert.True(result.star2.gameObject.activeSelf && !result.star3.gameObject.activeSelf);
        // 77 × 7/28 ≈ 19 is below 26, so one star.
        result = Result(7, 28, 7, 0);
        Assert.True(result.star1.gameObject.activeSelf && !result.star2.gameObject.activeSelf);
    }

    [Fact]
    public void ScoresAndTimesAreKeptPerLocationAcrossStarts()
    {
        Session game = new Session();
        game.Run("click UI Root/MainMenu/Play");
        Saves.CurrentLevelIndex = 0;
        Saves.CurrentLocationSaves.CurrentLevelScore = 500;
        Saves.CurrentLocationSaves.CurrentLevelTime = 30;
        Assert.Equal(0, Saves.GetSavesLocationByIndex(1).CurrentLevelScore);
        // Saved explicitly, because the restart reads only what is written to the prefs file.
        Saves.Save();

        game = game.Restart();
        game.Run("click UI Root/MainMenu/Play");
        Saves.CurrentLevelIndex = 0;
        Assert.Equal(500, Saves.GetSavesLocationByIndex(0).CurrentLevelScore);
        Assert.Equal(30f, Saves.GetSavesLocationByIndex(0).CurrentLevelTime);
        Assert.Equal(0, Saves.GetSavesLocationByIndex(1).CurrentLevelScore);
    }
}
