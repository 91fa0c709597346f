/*
 * Drives single levels of the game scene end to end through the host, checking level generation,
 * tapping, timers, hazards, level-end bookkeeping and the gift egg. Each test starts with Level,
 * which boots fresh state, sets the static level fields, loads the scene and runs one frame.
 * Simulated input and time then come only from Player.Tap, Player.Press, Player.Wait and
 * Engine.Frame. Assertions read the game's singletons, the saved preferences through
 * PlayerPrefsController, and the host's object list and error log. Positions are compared loosely
 * through Near, since they come from simulated motion.
 */
using System;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs J10–J20 and J27: a level played in the host's "Game Scene".</summary>
public class GameSceneTests
{
    /// <summary>
    /// Expression-bodied, so each read fetches the current instance; after a second Level call in
    /// one test these point at the new scene's controllers, not the old ones.
    /// </summary>
    static GameController Game => GameController.instance;
    static GameSceneUIManager Ui => GameSceneUIManager.instance;

    /// <summary>Boots a player who has been on the map and rated the game, then opens level n as the map
    /// does (a 10th is a border level: its next is locked).</summary>
    internal static GameObject Level(int n, BowlTypes bowl = BowlTypes.Bowl1, Action before = null)
    {
        // Boot runs before any preference or static field is set, so the values written after it
        // are the ones the scene starts from.
        Play.Boot();
        PlayerPrefs.SetInt("version2Reset", 1);
        PlayerPrefsController.SetRateUsStatus();
        GameController.currentLevel = LevelMapController.latestPlayedLevel = n;
        // Levels 10, 30, 50 and 300 are border levels; 12 or 14 are not.
        GameController.borderLevel = n % 10 == 0;
        LevelGenerator.bowlType = bowl;
        // Runs after the static fields are set but before the scene loads, so a test's changes,
        // such as difficulty counts, are in place when the scene sets itself up.
        before?.Invoke();
        Engine.LoadScene("Game Scene");
        // One frame runs so the scene's setup has happened before the caller inspects it.
        Engine.Frame();
        return Play.Find("Game Manager");
    }

    /// <summary>
    /// Keeps the host's object order; the tests take index 0 as the top piece, which J10 bears out
    /// with heights falling from 2 to -8.
    /// </summary>
    static GameObject[] Pieces() => Engine.objects.Where(o => o.activeInHierarchy && o.GetComponent<Obstacle>()).ToArray();
    static GameObject Bowl() => Play.Find("Bowl Parent").transform.GetChild(0).gameObject;
    /// <summary>
    /// Sums the x and y gaps and ignores z; for example, points 0.004 apart on each axis give 0.008
    /// and count as near.
    /// </summary>
    static bool Near(Vector3 a, Vector3 b) => Math.Abs(a.x - b.x) + Math.Abs(a.y - b.y) < 0.01f;
    /// <summary>
    /// Every panel, the time-over one included, is measured against the same game-over target
    /// position.
    /// </summary>
    static bool AtTarget(GameObject panel) => Near(panel.transform.position, Ui.gameOverTargetPos.transform.position);

    static void TapTopPiece()
    {
        // When no active piece is left, nothing is tapped.
        GameObject piece = Pieces().FirstOrDefault();
        if (piece) Player.Tap(piece.transform.position.x, piece.transform.position.y);
    }

    /// <summary>Taps the top piece every half second until the bowl lands on the base.</summary>
    internal static void PlayToBase()
    {
        // At most 30 taps half a second apart, which is 15 simulated seconds, before the assertion
        // fails the test.
        for (int i = 0; i < 30 && !Game.levelFinished; i++)
        {
            TapTopPiece();
            Player.Wait(0.5f);
        }
        Assert.True(Game.levelFinished);
    }

    [Fact]
    public void J10_LevelGeneration()
    {
        GameObject manager = Level(3, BowlTypes.Bowl3);
        Assert.Equal("Bowl 3(Clone)", Bowl().name);
        Assert.InRange(Bowl().transform.position.y, 2.9f, 3f);
        // The expected background is re-derived with a System.Random seeded with the level number,
        // 3, drawing an index from 0 to 3.
        Sprite sky = manager.GetComponent<LevelGenerator>().backgroundSprites[new System.Random(3).Next(0, 4)];
        Assert.Same(sky, Play.Find("BackgroundMain").GetComponent<SpriteRenderer>().sprite);
        // Six pieces, 2 units apart, from 2 at the top down to -8.
        Assert.Equal(new float[] { 2, 0, -2, -4, -6, -8 }, Pieces().Select(p => p.transform.position.y));
        Assert.Equal("wooden 1", Pieces()[1].GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(2, Engine.objects.Count(o => o.name == "Wall(Clone)"));
        Assert.Equal(-11, Play.Find("Base Part").transform.position.y);
        Assert.Equal(21, Play.Find("BackgroundMain").transform.localScale.y, 3); // stretched from the level end (-16) to 5
        Assert.NotEqual(0, Play.Find("Clouds").transform.GetChild(0).position.y);
        Assert.Equal(2, Play.Find("Gems").transform.childCount);
        Assert.True(manager.GetComponent<AutoHit>().enabled && Play.Find("Auto Hand").activeSelf);
        // The star thresholds here, 3, 6 and 9, are the ones StarThresholds checks on both sides.
        Assert.Equal(new[] { "3", "6", "9" }, Ui.starCountText.Select(t => t.text));
        Assert.Equal("00:20", Ui.timeText.text);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J11_ChicksInTheBowl()
    {
        Level(1);
        // After 0.1 s all 10 chicks are counted in the bowl, which earns 3 stars.
        Player.Wait(0.1f);
        Assert.Equal(10u, BowlController.instance.numberOfUnitObjectsInBowl);
        Assert.Equal("10", Game.numberOfUnitObjectsInBowlText.text);
        Assert.Equal(3, Game.totalStarEarned);
        Transform chicks = BowlController.instance.allUnitObjectsParent;
        // Moving two chicks to (50, 50) takes them out of the bowl, so 10 becomes 8, which is
        // below the third threshold of 9; the third star shrinks to scale 0.
        chicks.GetChild(0).position = chicks.GetChild(1).position = new Vector3(50, 50, 0);
        Player.Wait(0.4f);
        Assert.Equal("8", Game.numberOfUnitObjectsInBowlText.text);
        Assert.Equal(2, Game.totalStarEarned);
        Assert.Equal(0, Ui.starsInGame[2].transform.localScale.x);
    }

    [Fact]
    public void StarThresholds()
    {
        Level(1);
        // Each pair tests one side of a threshold: 2 and 3 around the first star, 5 and 6 around
        // the second, 8 and 9 around the third.
        foreach ((uint count, int stars) in new[] { (2u, 0), (3u, 1), (5u, 1), (6u, 2), (8u, 2), (9u, 3) })
        {
            BowlController.instance.SetNumberOfUnitObjectsInBowl(count);
            Ui.StarCount();
            Assert.Equal(stars, Game.totalStarEarned);
        }
    }

    [Fact]
    public void J12_TappingObstacles()
    {
        GameObject manager = Level(1);
        Player.Wait(0.5f);
        InputController input = manager.GetComponent<InputController>();
        GameObject[] pieces = Pieces();
        // The top piece sits at y 2, so a tap at (0.5, 2) hits it, and a hit particle plays at the
        // tap point.
        Player.Tap(0.5f, 2);
        Assert.False(pieces[0].activeSelf);
        Assert.Contains(input.hitParticle, p => p.isPlaying && Near(p.transform.position, new Vector3(0.5f, 2, 0)));
        Assert.Equal(Vector3.zero, input.guideHand.transform.localScale);

        // While the gift egg shows, a tap on the second piece, at y 0, leaves it in place.
        manager.GetComponent<TappingGiftController>().SetActive(true); // the gift egg shows
        Player.Wait(1);
        Player.Tap(0, 0);
        Assert.True(pieces[1].activeSelf);
        // The first piece, switched off by the tap, is handed out again by the pool for index 3
        // and re-skinned as "wooden 3".
        Assert.Same(pieces[0], LevelPieceGenerator.instance.GetPiece(3)); // the pool hands it out again
        Assert.Equal("wooden 3", pieces[0].GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void NoTapsUnderThePauseOverlay()
    {
        Level(1);
        GameObject piece = Pieces()[0];
        Assert.True(Player.Press("Pause"));
        Player.Wait(0.3f);
        // The overlay is given 0.3 s to open before the tap, which must not reach the piece.
        Player.Tap(0, 2);
        Assert.True(piece.activeSelf);
        Assert.True(Player.Press("Resume"));
        Player.Tap(0, 2);
        Assert.False(piece.activeSelf);
    }

    [Fact]
    public void J13_AutoHitHand()
    {
        Level(4);
        GameObject hand = Play.Find("Auto Hand"), target = Pieces()[0];
        // The hand's target is the first piece, which lies below the bowl.
        Assert.True(target.transform.position.y < Bowl().transform.position.y);
        // Nothing has fired by 6.5 s; by 7.7 s the hand has reached the target, fired one
        // "hitAnim" trigger and removed the piece.
        Player.Wait(6.5f);
        Assert.Empty(hand.GetComponent<Animator>().triggers);
        Player.Wait(1.2f);
        Assert.True(Near(hand.transform.position, target.transform.position));
        Assert.Equal(new[] { "hitAnim" }, hand.GetComponent<Animator>().triggers);
        Assert.False(target.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J14_Gems()
    {
        Level(1);
        GameObject gem = Play.Find("Gems").transform.GetChild(0).gameObject;
        for (int i = 0; i < 100 && Game.earnedGem == 0; i++)
        {
            // A tap every 20th step, once per simulated second, lets the bowl fall to the first
            // gem within at most 5 s.
            if (i % 20 == 0) TapTopPiece();
            Player.Wait(0.05f);
        }
        Assert.Equal(1u, Game.earnedGem);
        Assert.False(gem.GetComponent<CircleCollider2D>().enabled);
        // The counter stays at "0" when the gem is first taken and only shows "1" 1.4 s later, by
        // which time the gem object is gone.
        Assert.Equal("0", Ui.gemCountText.text);
        Player.Wait(1.4f);
        Assert.Equal("1", Ui.gemCountText.text);
        Assert.True(gem == null);
    }

    [Fact]
    public void J15_LevelEnd()
    {
        Level(12);
        PlayToBase();
        // Full marks are stored for level 12, 13 is unlocked and one win is counted.
        Assert.Equal(3, PlayerPrefsController.GetLevelStatus(12));
        Assert.Equal(13, PlayerPrefsController.GetHighestLevelUnlocked());
        Assert.Equal(1, DifficultyManager.winCount);
        Player.Wait(2.5f);
        // After 2.5 s the stored gem count is 1, matching the one gem picked up on the way down.
        Assert.Equal(1, PlayerPrefsController.GetGemCount()); // the one gem, added once
        Assert.True(AtTarget(Ui.wrapperGameOver));
        Assert.Equal("LVL 12", Ui.gameOverLevelText.text);
        Assert.Equal("10", Ui.gameOverNumberOfUnitObjectsInBowlText.text);
        Assert.Equal(1, Ui.earnedStars[2].transform.localScale.x, 3);
        Assert.True(Player.Press("Next Level"));
        Player.Wait(1);
        Assert.Equal(13, GameController.currentLevel);
        Assert.NotNull(Play.Find("Level 13(Clone)"));

        // Back on the map, the camera is on the level just played.
        Assert.True(Player.Press("Pause"));
        Player.Wait(0.3f);
        Assert.True(Player.Press("Menu"));
        Player.Wait(1);
        Assert.Equal("Map Scene", Engine.sceneName);
        // The map camera is placed at the height of the node named for level 13, which was the
        // latest level played.
        Assert.Equal(Play.Find("13").transform.position.y, Camera.main.transform.position.y, 3);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LevelCompletesOnce()
    {
        Level(1);
        Player.Wait(0.1f);
        PlayerPrefsController.SetLevelStatus(1, 2);
        Game.totalStarEarned = 1;
        Game.earnedGem = 4;
        // Stars are raised to 3 after each call, so a second call that did any work would store 3
        // stars, unlock more or add 4 more gems; the same values both times show it does nothing.
        for (int i = 0; i < 2; i++)
        {
            Game.LevelCompleted();
            Game.totalStarEarned = 3;
            // The stored 2 stars stay, since the first call's 1 star is fewer.
            Assert.Equal(2, PlayerPrefsController.GetLevelStatus(1)); // fewer stars are not stored
            Assert.Equal(2, PlayerPrefsController.GetHighestLevelUnlocked());
            Assert.Equal(4, PlayerPrefsController.GetGemCount());
            Assert.Equal(1, DifficultyManager.winCount);
        }
    }

    [Fact]
    public void PieceThemeByLevel()
    {
        LevelGenerator generator = Level(1).GetComponent<LevelGenerator>();
        InputController input = generator.GetComponent<InputController>();
        BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
        foreach ((int level, string theme) in new[] { (1, "wooden"), (11, "lego"), (21, "ice"), (31, "rock"), (41, "wooden") })
        {
            // Themes repeat every 40 levels: level 1 gives particle set 0, 11 gives 1, 21 gives 2,
            // 31 gives 3, and 41 wraps to 0, as (41 − 1) % 40 = 0.
            int particles = (level - 1) % 40 / 10;
            // The private level field is set and SetPieceType is called by reflection, so the
            // theme changes without loading the scene again.
            typeof(LevelGenerator).GetField("currentLevel", hidden).SetValue(generator, level);
            typeof(LevelGenerator).GetMethod("SetPieceType", hidden).Invoke(generator, null);
            Assert.Equal(theme + " 0", LevelPieceGenerator.instance.GetPiece(0).GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("Hit Particles " + particles + "(Clone)", input.hitParticle[4].transform.parent.name);
        }
    }

    [Fact]
    public void DifficultySwitchesAutoHit()
    {
        // Level 3 has the auto-hit hand by default, as J10 shows; ten wins with no fails turn it
        // off.
        GameObject manager = Level(3, before: () => DifficultyManager.winCount = 10); // all wins: hardest, on an auto-hit level
        Assert.False(manager.GetComponent<AutoHit>().enabled || Play.Find("Auto Hand").activeSelf || InputController.instance.levelAutoHitActive);
        // The same ten wins with two fails turn the hand on for level 1, which J12 plays without
        // it.
        manager = Level(1, before: () => { DifficultyManager.winCount = 10; DifficultyManager.failCount = 2; }); // some fails: easier
        Assert.True(manager.GetComponent<AutoHit>().enabled && Play.Find("Auto Hand").activeSelf && InputController.instance.levelAutoHitActive);
    }

    [Fact]
    public void J16_LevelTimer()
    {
        Level(3);
        Assert.Equal("00:20", Ui.timeText.text);
        // The timer starts at 20 s; after 1.02 s it shows 19.
        Player.Wait(1.02f);
        Assert.Equal("00:19", Ui.timeText.text);
        // At about 15.1 s it shows 5 s left, and the timer wrapper is rotated as it shakes.
        Player.Wait(14.1f);
        Assert.Equal("00:05", Ui.timeText.text);
        Assert.NotEqual(Vector3.zero, Ui.wrapperTimeInGame.transform.localEulerAngles); // shaking
        // At about 19.6 s the level is still running; by about 22.1 s time is over, one fail is
        // counted and nothing new is unlocked.
        Player.Wait(4.5f);
        Assert.False(Game.levelFinished);
        Player.Wait(2.5f);
        Assert.True(Game.timeOver && Game.levelFinished);
        Assert.True(AtTarget(Ui.wrapperTimeOver));
        Assert.Equal(1, DifficultyManager.failCount);
        Assert.Equal(1, PlayerPrefsController.GetHighestLevelUnlocked());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J17_Pause()
    {
        Level(1);
        Player.Press("Pause");
        Player.Wait(0.3f);
        Assert.Equal(0, Time.timeScale);
        // 0.3 s after Pause, time is stopped and the menu backing has reached its open scale.
        Assert.Equal(1.391059f, Ui.pauseMenuBack.transform.localScale.x, 3);
        float frozen = Time.time;
        Player.Wait(0.5f);
        // Time.time does not move through a 0.5 s wait while paused.
        Assert.Equal(frozen, Time.time);
        Player.Press("Resume");
        Player.Wait(0.3f);
        Assert.Equal(1, Time.timeScale);
        // After Resume, time runs again, so a 0.3 s wait moves Time.time by more than 0.25.
        Assert.True(Time.time > frozen + 0.25f);
        Assert.Equal(0, Ui.pauseMenuBack.transform.localScale.x);
    }

    [Fact]
    public void J18_CameraFollowsBowl()
    {
        Level(1);
        Transform camera = Camera.main.transform, focus = Bowl().transform.Find("Camera Focus Point");
        // One tap starts the bowl falling; 1.5 s later the camera is within 0.05 of the bowl's
        // focus point.
        Player.Tap(0, 2);
        Player.Wait(1.5f);
        Assert.InRange(camera.position.y - focus.position.y, -0.05f, 0.05f);
        PlayToBase();
        Player.Wait(1);
        // After the level ends, the camera settles between -3.1 and -3 and stays more than 0.5
        // above the focus point.
        Assert.InRange(camera.position.y - 5, -8.1f, -8f); // its bottom stops at the level end
        Assert.True(camera.position.y > focus.position.y + 0.5f);
    }

    [Fact]
    public void J19_Hazards()
    {
        Level(14); // a periodic wind (every 3 s from 2.5 s), a bomb (2 s) and a sting (±1)
        WindEffector wind = Play.Find("Wind Generator(Clone)").GetComponent<WindEffector>();
        Bomb bomb = Play.Find("Bomb").GetComponent<Bomb>();
        Transform sting = Play.Find("Sting Body").transform;
        float minX = 0, maxX = 0;
        void Run(float seconds)
        {
            // Steps seconds × 60 frames, rounded, e.g. 144 for 2.4, and records the sting's lowest
            // and highest local x after each frame.
            for (int i = 0; i < Math.Round(seconds * 60); i++)
            {
                Engine.Frame();
                minX = Math.Min(minX, sting.localPosition.x);
                maxX = Math.Max(maxX, sting.localPosition.x);
            }
        }
        Run(2.4f);
        // At 2.4 s the wind is off and the bomb still shows; by 3.05 s the wind blows with its
        // propeller turning and the bomb has gone off.
        Assert.False(wind.isActive || !bomb.bombSpriteGameObject.activeSelf);
        Run(0.65f);
        Assert.True(wind.isActive && wind.propeller.isTurning && !bomb.bombSpriteGameObject.activeSelf);
        Assert.True(bomb.explosionEffect.isPlaying && bomb.pointEffector2D.enabled);
        // About 0.15 s after the blast, its effector and collider are both off.
        Run(0.15f);
        Assert.False(bomb.pointEffector2D.enabled || bomb.GetComponent<Collider2D>().enabled);
        float early = wind.effector.forceMagnitude;
        // Between 3.2 s and 5.4 s the wind force grows; by 5.6 s the wind has stopped, and by 7.6
        // s the force has dropped.
        Run(2.2f);
        float force = wind.effector.forceMagnitude;
        Assert.True(force > early && early > 0);
        Run(0.2f);
        Assert.False(wind.isActive || wind.propeller.isTurning);
        Run(2);
        Assert.True(wind.effector.forceMagnitude < force);
        Run(0.5f); // the wind sprites faded out and stay out
        Assert.Equal(0, wind.propeller.wind1.color.a + wind.propeller.wind2.color.a);
        // Over the whole run the sting has swung to about −1 and +1, each within 0.1.
        Assert.InRange(minX, -1.1f, -0.9f);
        Assert.InRange(maxX, 0.9f, 1.1f);
        Assert.Empty(Engine.errors);
    }

    /// <summary>Plays border level n to its end and taps its gift egg ten times, until it cracks.</summary>
    static void CrackEgg(int n, Action before = null)
    {
        Level(n, before: before);
        PlayToBase();
        // The half-second wait lets the egg show before the ten presses.
        Player.Wait(0.5f);
        for (int i = 0; i < 10; i++) Player.Press("Egg");
    }

    [Fact]
    public void J20_GiftEgg()
    {
        TappingGiftController gift = Level(10).GetComponent<TappingGiftController>();
        // Before the level is finished the egg cannot be pressed, and when it shows the game-over
        // panel is held back.
        Assert.False(Player.Press("Egg")); // not shown yet
        PlayToBase();
        Player.Wait(0.5f);
        Assert.True(gift.eggObject.transform.localScale.x > 0 && !AtTarget(Ui.wrapperGameOver));
        for (int i = 1; i <= 10; i++)
        {
            Assert.False(Player.Press("Use It"));
            Assert.True(Player.Press("Egg"));
            // The sprite index is i / 2, so presses 1 to 10 show sprites 0, 1, 1, 2, 2, 3, 3, 4, 4
            // and 5, and "Use It" stays unavailable until the egg cracks.
            Assert.Same(gift.sprites[i / 2], gift.eggObject.sprite);
        }
        Assert.True(gift.eggParticle.isPlaying && gift.eggObject.transform.localScale.x == 0); // cracked
        // The tenth press cracks the egg and unlocks the owl character.
        Assert.Equal(1, PlayerPrefsController.GetCharacterStatus("owl"));
        Assert.NotNull(Play.Find("owl(Clone)"));
        Player.Wait(1);
        Assert.Equal(1, gift.giftButtons.localScale.x, 3);
        Player.Press("Use It");
        Assert.Equal("owl", PlayerPrefsController.GetCurrentlySelectedCharacter());
        Assert.Equal(ChickTypes.owl, BowlController.chickType);
        // After choosing the gift, the game-over panel reaches its target within 1.2 s and the egg
        // can no longer be pressed.
        Player.Wait(1.2f);
        Assert.True(AtTarget(Ui.wrapperGameOver));
        Assert.False(Player.Press("Egg"));

        // Border levels 30 and 50 give the list's second and third gifts: a bowl, then gems.
        CrackEgg(30);
        Assert.Equal(1, PlayerPrefsController.GetBowlStatus("Bowl3"));
        Transform bowl = Play.Find("Bowl3(Clone)").transform;
        Player.Wait(1);
        Assert.True(bowl.localScale.x > 0.6f && bowl.GetChild(1).gameObject.activeInHierarchy);
        Assert.True(Player.Press("Use It"));
        Assert.Equal(BowlTypes.Bowl3, LevelGenerator.bowlType);
        CrackEgg(50);
        Assert.Equal(50, PlayerPrefsController.GetGemCount());

        // The last level, 300, gives the list's 13th gift; Continue then opens its game-over panel.
        CrackEgg(300, () => PlayerPrefsController.SetHighestLevelUnlocked(300));
        Assert.Equal(1, PlayerPrefsController.GetCharacterStatus("lovebird"));
        Player.Wait(1);
        Assert.True(Player.Press("Continue"));
        Player.Wait(2);
        Assert.True(AtTarget(Ui.wrapperGameOver));
        Assert.Equal("LVL 300", Ui.gameOverLevelText.text);
        // The stored gems equal those earned in level 300, so this gift added none.
        Assert.True(Game.earnedGem > 0 && PlayerPrefsController.GetGemCount() == Game.earnedGem); // the level's gems
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void GiftOwnedBecomesGemsOrGameOverPastTheList()
    {
        TappingGiftController gift = Level(10).GetComponent<TappingGiftController>();
        // With the owl already owned, cracking the egg gives 25 gems instead, shown on the gem
        // gift's label.
        PlayerPrefsController.SetCharacterStatus("owl", 1);
        PlayToBase();
        for (int i = 0; i < 10; i++) Player.Press("Egg");
        Assert.Equal(25, PlayerPrefsController.GetGemCount());
        Assert.Equal("25", Play.Find("Gem Gift(Clone)").transform.GetChild(1).GetChild(0).GetComponent<Text>().text);
        // At 3 s the panel is not yet there; at 4.6 s it is, as the gift continues by itself after
        // 3.5 s.
        Player.Wait(3);
        Assert.False(AtTarget(Ui.wrapperGameOver));
        Player.Wait(1.6f); // continues by itself at 3.5 s
        Assert.True(AtTarget(Ui.wrapperGameOver));

        gift = Level(10).GetComponent<TappingGiftController>();
        PlayToBase();
        // The level number is changed only after the level is finished, so the gift choice when
        // cracking reads 325.
        GameController.currentLevel = 325; // gift index 13: past the list
        for (int i = 0; i < 10; i++) Player.Press("Egg");
        Player.Wait(1);
        Assert.Equal((int)Game.earnedGem, PlayerPrefsController.GetGemCount()); // the level's gems, no gift
        Assert.Equal(Vector3.zero, gift.giftButtons.localScale);
        // With no gift there are no gift buttons and nothing to continue from, yet the game-over
        // panel still appears.
        Assert.False(Player.Press("Continue"));
        Assert.True(AtTarget(Ui.wrapperGameOver));
    }

    [Fact]
    public void J27_Decoration()
    {
        Level(1);
        Transform cloud = Play.Find("Clouds").transform.GetChild(0), gem = Play.Find("Gems").transform.GetChild(0);
        Transform burst = gem.GetComponent<Gem>().starBurst.transform, eyes = BowlController.instance.allUnitObjectsParent.GetChild(0).GetChild(0);
        SpriteRenderer baseSprite = Play.Find("Base Trigger").GetComponent<SpriteRenderer>();
        float cloudX = cloud.position.x, gemY = gem.position.y, eyesMin = 1, alphaMin = 1;
        // 420 frames of idle play: clouds drift, the gem bobs, its star burst turns, the chicks'
        // eyes close below half scale and the base fades below 0.9 alpha.
        for (int i = 0; i < 420; i++)
        {
            Engine.Frame();
            eyesMin = Math.Min(eyesMin, eyes.localScale.y);
            alphaMin = Math.Min(alphaMin, baseSprite.color.a);
        }
        Assert.NotEqual(cloudX, cloud.position.x);
        Assert.NotEqual(gemY, gem.position.y);
        Assert.NotEqual(0, burst.eulerAngles.z);
        Assert.True(eyesMin < 0.5f && alphaMin < 0.9f);
        PlayToBase();
        Player.Wait(1);
        // Once the level is over, the base stays fully opaque at two checks one second apart.
        Assert.Equal(1, baseSprite.color.a);
        Player.Wait(1);
        Assert.Equal(1, baseSprite.color.a);
    }

    [Fact]
    public void RateUsAtALevelEndUntilRated()
    {
        GameObject RateUs() => RateUsController.instance.rateUsPanel;
        // Clearing the rated flag before the scene loads makes the rate-us panel appear at the
        // level end, ahead of the game-over panel.
        Level(1, before: () => PlayerPrefs.SetInt(ConstantsPlayerPrefKeys.rateUsCompleted, 0));
        PlayToBase();
        Player.Wait(0.5f);
        Assert.Equal(Vector3.zero, RateUs().transform.localPosition);
        Assert.False(AtTarget(Ui.wrapperGameOver));
        Assert.True(Player.Press("Star 5"));
        Assert.True(Player.Press("Rate"));
        // Rating with five stars sets the flag, and the game-over panel follows within 2.5 s with
        // the one gem added only once.
        Player.Wait(2.5f);
        Assert.True(AtTarget(Ui.wrapperGameOver));
        Assert.Equal(1, PlayerPrefsController.GetGemCount()); // added once
        Assert.Equal(1, PlayerPrefs.GetInt(ConstantsPlayerPrefKeys.rateUsCompleted));

        // Now rated, the next level's end shows the game-over panel directly and keeps the rate-us
        // panel away from its open position.
        Assert.True(Player.Press("Next Level")); // rated: the next end goes straight to its panel
        Player.Wait(1);
        PlayToBase();
        Player.Wait(1.2f);
        Assert.True(AtTarget(Ui.wrapperGameOver));
        Assert.NotEqual(Vector3.zero, RateUs().transform.localPosition);

        // With the flag cleared again, running out of time on level 3 shows the rate-us panel
        // first; the time-over panel follows only after Rate, and the game-over panel never
        // appears.
        Level(3, before: () => PlayerPrefs.SetInt(ConstantsPlayerPrefKeys.rateUsCompleted, 0));
        Player.Wait(21);
        Assert.True(Game.timeOver && !AtTarget(Ui.wrapperTimeOver));
        Assert.True(Player.Press("Rate"));
        Player.Wait(1.2f);
        Assert.True(AtTarget(Ui.wrapperTimeOver));
        Assert.False(AtTarget(Ui.wrapperGameOver));
    }
}
