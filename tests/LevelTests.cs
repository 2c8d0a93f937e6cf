/*
 * Drives whole levels through typed Session commands and calls GameLogic directly, then asserts on
 * the printed screen, the static game state and the saves. PlayToTheEnd is the autoplayer that
 * ResultTests also uses: each round it picks the shown target nearest in yaw, turns the camera to
 * it by a drag on the tap area, fires, and repeats until the state is GAME_RESULT. RulesFor builds
 * a bare GameLogic and sets the static Saves.CurrentLevelIndex, so the rule methods are checked
 * per level number. Shown is the shared filter for targets that are active and alive.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    // Plays the running level to its result: turns to a shown target by dragging on the tap area, then fires.
    internal static void PlayToTheEnd(Session game)
    {
        // The 500-round cap ends the loop on a level that never reaches its result instead of
        // hanging the test.
        for (int i = 0; i < 500 && GameLogic.gameState != GameState.GAME_RESULT; i++)
        {
            Transform eye = Camera.main.transform;
            // Only active targets with health above zero count, and the smallest absolute turn
            // wins; FirstOrDefault yields null when none is shown.
            TargetController target = Object.FindObjectsOfType<TargetController>()
                .Where(t => t.gameObject.activeInHierarchy && t.health > 0).OrderBy(t => Mathf.Abs(Turn(eye, t))).FirstOrDefault();
            // Outside the GAME state or with no target it waits 0.2 s and tries again, and these
            // rounds still count toward the 500.
            if (GameLogic.gameState != GameState.GAME || target == null) { game.Run("wait 0.2"); continue; }
            // The turn is divided by 8.5 × deltaTime × (0.5 + Sensivity), taken as degrees per
            // dragged pixel: 30° with deltaTime 0.02 and Sensivity 0.5 gives 30 / 0.17 ≈ 176 px.
            // The clamp keeps the drag end between x 40 and 1240.
            float px = Mathf.Clamp(Turn(eye, target) / (8.5f * Time.deltaTime * (0.5f + PlayerData.Sensivity)), -600, 600);
            // The drag starts at the screen centre and moves only sideways, so it turns the view
            // without tilting it; the waits let the turn settle before firing.
            game.Run("mouse 640 360", "press UI Root/Game/Tap Area", "mouse " + (640 + px) + " 360", "release UI Root/Game/Tap Area",
                "wait 0.2", "press UI Root/Game/Fire", "release UI Root/Game/Fire", "wait 0.3");
        }
    }

    /// <summary>
    /// Signed yaw from the camera heading to the target's zombie, with height dropped; DeltaAngle
    /// keeps it within -180..180, so a heading of 350 and a target at 10 gives +20.
    /// </summary>
    static float Turn(Transform eye, TargetController target)
    {
        Vector3 to = target.targetZombie.transform.position - eye.position;
        return Mathf.DeltaAngle(eye.eulerAngles.y, Quaternion.LookRotation(new Vector3(to.x, 0, to.z)).eulerAngles.y);
    }

    [Fact]
    public void LevelOnePlayedFromTheMenuEndsWithAllTargetsKilledAndStars()
    {
        Session game = new Session();
        string screen = game.Run("click UI Root/MainMenu/Play", "click UI Root/SelectLocation/Levels/btLevel_1", "wait 2", "screen");
        Assert.Contains("scene LocationFactorySmall1", screen);
        Assert.Contains("label UI Root/Game/Counter(Clone): 3", screen);
        PlayToTheEnd(game);
        screen = game.Run("wait 0.5", "screen");
        // All 14 targets of level one are counted on the result screen after the autoplay.
        Assert.Contains("label UI Root/Result/Container/Targets: 14/14", screen);
        Assert.Contains("sprite UI Root/Result/Container/Star1: star", screen);
        Assert.Contains("sound Winner", screen);
    }

    [Fact]
    public void PauseStopsTimeAndTargetsAndItsMenuGoesBackToMain()
    {
        Session game = new Session();
        game.Run("click UI Root/MainMenu/Play", "click UI Root/SelectLocation/Levels/btLevel_1", "wait 6");
        // First throws if no target is active after the 6 s wait, which ends the test at that
        // point.
        TargetController target = Object.FindObjectsOfType<TargetController>().First(t => t.gameObject.activeInHierarchy);
        // Both time labels are joined so that any change in seconds or milliseconds during the
        // pause is caught.
        string time = GUIManager.Instance.guiGame.labelTime.text + GUIManager.Instance.guiGame.labelTimeMilliseconds.text;
        string paused = game.Run("click UI Root/Game/Pause", "wait 8", "screen");
        Assert.Contains("sprite UI Root/Pause/Resume", paused);
        Assert.Equal(time, GUIManager.Instance.guiGame.labelTime.text + GUIManager.Instance.guiGame.labelTimeMilliseconds.text);
        Assert.True(target.IsAlive);
        game.Run("click UI Root/Pause/Resume", "wait 6");
        Assert.Equal(GameState.GAME, GameLogic.gameState);
        // No shot is fired, so the target stops being alive only through time running again after
        // Resume.
        Assert.False(target.IsAlive);
        Assert.Contains("scene Main", game.Run("click UI Root/Game/Pause", "click UI Root/Pause/Menu", "wait 1", "screen"));
    }

    /// <summary>
    /// The GameLogic comes from the prefab callback; the level index is set after it is made and
    /// before any rule method is called.
    /// </summary>
    static GameLogic RulesFor(int level)
    {
        GameLogic logic = null;
        Engine.Prefab("x", go => logic = go.AddComponent<GameLogic>());
        Saves.CurrentLevelIndex = level - 1;
        return logic;
    }

    [Fact]
    public void HostagesZombiesWithHostagesAndTargetTypesComeByLevel()
    {
        // A booted session is needed for Engine.Prefab; the object itself is not used.
        new Session();
        Assert.False(RulesFor(14).hostageAvailable());
        Assert.True(RulesFor(15).hostageAvailable());
        Assert.False(RulesFor(4).hostageWithZombieAvailable());
        Assert.True(RulesFor(5).hostageWithZombieAvailable());
        // Levels 9, 10, 19 and 20 give 1, 2, 2 and 3 target types, so the type count steps up at
        // levels 10 and 20.
        Assert.Equal(new[] { 1, 2, 2, 3 }, new[] { 9, 10, 19, 20 }.Select(n => RulesFor(n).getTargetTypeCount()));
        GameLogic level20 = RulesFor(20);
        Assert.Equal(new[] { 62.5f, 70f, 75f, 1f },
            new[] { TargetType.TYPE1, TargetType.TYPE2, TargetType.TYPE3, TargetType.HOSTAEGE }.Select(level20.getTargetHealth));
    }

    [Fact]
    public void LevelFifteenShowsHostagesZombiesWithHostagesAndGroupsTogether()
    {
        Session game = new Session();
        // Index 14 is level 15, the first level with hostages according to the rules test.
        Saves.CurrentLevelIndex = 14;
        game.Run("load LocationFactorySmall3", "wait 5");
        bool hostage = false, withHostage = false;
        int together = 0;
        // Eighty samples 0.5 s apart watch about 40 s of the level.
        for (int i = 0; i < 80; i++)
        {
            TargetController[] shown = Shown();
            hostage |= shown.Any(t => t.targetType == TargetType.HOSTAEGE);
            withHostage |= shown.Any(t => t.isWithHostage && t.targetHostage.activeSelf);
            together = System.Math.Max(together, shown.Length);
            // Level 15 has two target types, so TYPE3 must never appear.
            Assert.All(shown, t => Assert.NotEqual(TargetType.TYPE3, t.targetType));
            game.Run("wait 0.5");
        }
        Assert.True(hostage);
        Assert.True(withHostage);
        Assert.True(together >= 2);
    }

    [Fact]
    public void EveryPlaceTwiceShowsEveryTargetAndHiddenTargetsAreDestroyed()
    {
        Session game = new Session();
        Saves.CurrentLevelIndex = 0;
        game.Run("load LocationFactorySmall1", "wait 0.1");
        GameLogic logic = GameLogic.Instance;
        // Raising targetsCount to twice the child count makes every place in the spot be used
        // twice; with 5 children the count becomes 10 and 11 enemies are expected.
        Transform spot = logic.currentLevel.transform.FindChild("Spot1 Targets");
        spot.GetComponent<SpotTargets>().targetsCount = 2 * spot.childCount;
        // Waits up to 400 × 0.5 s for the player to start moving, which happens once the spot is
        // done.
        for (int i = 0; i < 400 && !logic.playerMove.isMoving; i++)
        {
            game.Run("wait 0.5");
        }
        // and the first target on the way
        Assert.Equal(2 * spot.childCount + 1, logic.enemyCount);
        // No root object keeps a TargetController, so targets that were hidden are not left
        // behind.
        Assert.DoesNotContain(Engine.Roots, go => go.GetComponent<TargetController>() != null);
    }

    [Fact]
    public void HitCountersCountOncePerShotAndThreeHostagesEndTheLevel()
    {
        Session game = new Session();
        Saves.CurrentLevelIndex = 0;
        game.Run("load LocationFactorySmall1");
        GameLogic logic = GameLogic.Instance;
        for (int shot = 1; shot <= 3; shot++)
        {
            Assert.NotEqual(GameState.LEVEL_COMPLETE, GameLogic.gameState);
            // The counters are reset once per shot, so the five pellet calls inside it must count
            // only once.
            logic.setCountersToOneShot();
            for (int pellet = 0; pellet < 5; pellet++)
            {
                logic.onTargetHit();
                logic.onHeadShot();
                logic.onHostageKilled();
            }
        }
        game.Run("wait 0.1");
        string info = GUIManager.Instance.guiGame.txtInfo.text;
        // The trailing \r keeps "3" from matching the start of a larger number.
        Assert.Contains("Target Hits: 3\r", info);
        Assert.Contains("HeadShots: 3\r", info);
        Assert.Contains("Hostage Killed: 3\r", info);
        Assert.Equal(GameState.LEVEL_COMPLETE, GameLogic.gameState);
    }

    [Fact]
    public void AHostageShotAfterItsZombieDiedBringsOnlyTheNextTarget()
    {
        Session game = new Session();
        // Index 4 is level 5, the first level where zombies with hostages appear.
        Saves.CurrentLevelIndex = 4;
        game.Run("load LocationFactorySmall2", "wait 4");
        Ray ray = new Ray(Vector3.zero, Vector3.up);
        int hostages = 0;
        for (int i = 0; i < 900 && hostages < 3; i++)
        {
            TargetController[] shown = Shown();
            if (shown.Length == 1 && shown[0].isWithHostage)
            {
                // The first call deals 1000 damage; the second deals none and sets the last
                // argument true. 1.5 s later, at most one target may be shown.
                shown[0].hit(1000, ray, false);
                shown[0].hit(0, ray, true);
                game.Run("wait 1.5");
                Assert.True(Shown().Length <= 1);
                hostages++;
            }
            game.Run("wait 0.1");
        }
        Assert.Equal(3, hostages);
    }

    /// <summary>
    /// Unlike the autoplayer, which checks health above zero, this uses IsAlive.
    /// </summary>
    static TargetController[] Shown()
    {
        return Object.FindObjectsOfType<TargetController>().Where(t => t.gameObject.activeInHierarchy && t.IsAlive).ToArray();
    }
}
