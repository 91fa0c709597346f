/*
 * Checks the level map against stored progress: star counts and clamping, island locks, the camera
 * position and drag limits, level taps, the bowl catalog, the editor conversion components and the
 * progress repair run when the map loads. OpenMap is the usual entry point. It boots, sets the
 * version2Reset flag so the first-install reset is skipped, stores the highest unlocked level and
 * per-level stars, then loads the map and runs one frame so start-up code has run before any
 * check. Camera checks work in world units taken from level markers. Many checks reach UI parts by
 * child index, so they depend on the child order under each marker.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapSceneTests
{
    /// <summary>Boots, stores a player's progress (first-install reset already done) and loads the map.</summary>
    static LevelMapController OpenMap(int highest, params int[] stars)
    {
        Play.Boot();
        PlayerPrefs.SetInt("version2Reset", 1);
        PlayerPrefsController.SetHighestLevelUnlocked(highest);
        // stars[0] is stored for level 1, stars[1] for level 2, and so on.
        for (int i = 0; i < stars.Length; i++) PlayerPrefsController.SetLevelStatus(i + 1, stars[i]);
        Engine.LoadScene("Map Scene");
        Engine.Frame();
        return Play.Find("Level Map Controller").GetComponent<LevelMapController>();
    }

    static Vector3 At(int level) => Play.Find(level.ToString()).transform.position;
    static Transform Button(int level) => Play.Find(level.ToString()).transform.GetChild(0);
    /// <summary>
    /// The star icons sit at child path 0/0/0 under the level button; only the active ones are
    /// counted.
    /// </summary>
    static int StarsShown(int level) => Button(level).GetChild(0).GetChild(0).children.Count(s => s.gameObject.activeSelf);
    static bool Active(string name) => Play.Find(name).activeInHierarchy;
    static void Tap(int level) => Player.Tap(At(level).x, At(level).y);
    static Transform Lock(LevelMapController map, int part) => map.partLocks[part].transform;

    [Fact]
    public void J06_LevelMap()
    {
        GoogleAnalyticsV4.loggedScreens.Clear();
        // Levels 1 to 12 get 3,3,3,5,-2,3,3,3,3,1,2,0 with level 13 the highest. Level 4's 5 is
        // clamped to 3 and level 5's -2 to 0, so the total is 12+0+12+1+2+0 = 27.
        LevelMapController map = OpenMap(13, 3, 3, 3, 5, -2, 3, 3, 3, 3, 1, 2, 0);
        Assert.Equal(3, PlayerPrefsController.GetLevelStatus(4));
        Assert.Equal(0, PlayerPrefsController.GetLevelStatus(5));
        Assert.Equal(27, PlayerPrefsController.GetTotalEarnedStarCount());
        Assert.Equal("27", map.totalStarText.text);
        // Child 0 of a part lock is its closed look and child 1 its open look; 27 stars open
        // island part 1.
        Assert.False(Lock(map, 1).GetChild(0).gameObject.activeSelf);
        Assert.True(Lock(map, 1).GetChild(1).gameObject.activeSelf);
        Assert.Equal(new[] { 3, 0, 2, 0, 0 }, new[] { 4, 5, 11, 13, 14 }.Select(StarsShown));
        // Level 13, the highest unlocked, shows child 2; level 14, past it, shows the child at 1/2
        // instead.
        Assert.True(Button(13).GetChild(2).gameObject.activeSelf);
        Assert.False(Button(14).GetChild(2).gameObject.activeSelf);
        Assert.True(Button(14).GetChild(1).GetChild(2).gameObject.activeSelf);
        // With no level played yet, the camera centers on the highest unlocked level, and the top
        // drag bound sits 5 units above that marker.
        Assert.Equal(At(13).y, Camera.main.transform.position.y, 3);
        Assert.Equal(At(13).y + 5, map.maxPointOfMap.position.y, 3);
        Assert.Contains("Map Scene", GoogleAnalyticsV4.loggedScreens);

        // A recorded latest played level takes priority over the highest unlocked one when the
        // camera is placed.
        LevelMapController.latestPlayedLevel = 12;
        Engine.LoadScene("Map Scene");
        Engine.Frame();
        Assert.Equal(At(12).y, Camera.main.transform.position.y, 3);
        Assert.Empty(Engine.errors);

        // The last level finished: the camera and the top bound stop at the last marker.
        GameSceneTests.Level(300, before: () => PlayerPrefsController.SetHighestLevelUnlocked(300));
        GameSceneTests.PlayToBase();
        GoogleAnalyticsV4.loggedScreens.Clear();
        LoadingController.instance.LoadSceneAnimation("Map Scene");
        Player.Wait(1);
        // Level 301 has no marker, so the camera and bound fall back to level 300's marker.
        Assert.Equal(301, PlayerPrefsController.GetHighestLevelUnlocked());
        Assert.Equal(At(300).y, Camera.main.transform.position.y, 3);
        Assert.Equal(At(300).y + 5, Play.Find("Map Max").transform.position.y, 3);
        Assert.Contains("Map Scene", GoogleAnalyticsV4.loggedScreens);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J07_MapTapOpensLevel()
    {
        // The highest unlocked level is 2, and level 1 has 3 stars.
        OpenMap(2, 3);
        Player.Wait(0.5f);
        // Level 3 is locked, so the tap changes nothing: the scene stays and the level stays 1, as
        // Boot set it.
        Tap(3);
        Player.Wait(0.5f);
        Assert.Equal("Map Scene", Engine.sceneName);
        Assert.Equal(1, GameController.currentLevel);

        // The tap sets the current and latest played level at once; the scene change follows after
        // the loading animation.
        Tap(2);
        Assert.Equal(2, GameController.currentLevel);
        Assert.Equal(2, LevelMapController.latestPlayedLevel);
        Player.Wait(0.5f);
        Assert.Equal("Game Scene", Engine.sceneName);

        LoadingController.instance.LoadSceneAnimation("Map Scene");
        Player.Wait(1);
        Assert.Equal("Map Scene", Engine.sceneName);
        Tap(1);
        Assert.Equal(1, GameController.currentLevel);
        Player.Wait(0.5f);
        Assert.Equal("Game Scene", Engine.sceneName);

        LoadingController.instance.LoadSceneAnimation("Map Scene");
        Player.Wait(1);
        // Back on the map returns to the main menu.
        Assert.True(Player.Press("Back"));
        Player.Wait(0.5f);
        Assert.Equal("Main Scene", Engine.sceneName);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J08_MapCameraAndDecoration()
    {
        OpenMap(5);
        Transform camera = Camera.main.transform, cloud = Play.Find("Left Cloud").transform;
        Transform chr = Play.Find("Character").transform;
        List<float> rolls = new List<float>();
        // Over 130 frames the character's x rises above 2.95, then drops back below 0.05. Its
        // child also tilts by more than 2 degrees.
        for (int i = 0; i < 130; i++) { Engine.Frame(); rolls.Add(chr.localPosition.x); }
        int peak = rolls.IndexOf(rolls.Max());
        Assert.True(rolls[peak] > 2.95f);
        Assert.Contains(rolls.Skip(peak), x => x < 0.05f);
        Assert.True(chr.GetChild(0).localEulerAngles.z > 1.99f);

        Assert.Equal(0, camera.position.y, 3);
        // Dragging the canvas down by 12 raises the camera to 8, so the camera moves opposite to
        // the drag and by less.
        Assert.True(Player.Move("Map Canvas", 0, -12));
        Assert.Equal(8, camera.position.y, 3);
        Player.Wait(3.2f);
        // After a pause, the left cloud catches up with the camera's child 2.
        Assert.Equal(camera.GetChild(2).position.x, cloud.position.x, 2);
        Player.Move("Map Canvas", 0, -60);
        // An oversized drag stops at the top bound, level 5's y plus 5, and a drag back stops at
        // 0.
        Assert.Equal(At(5).y + 5, camera.position.y, 3);
        Player.Wait(3.2f);
        Assert.Equal(-12, cloud.position.x, 2);
        Player.Move("Map Canvas", 0, 60);
        Assert.Equal(0, camera.position.y, 3);

        Assert.Equal(40, Camera.main.orthographicSize, 3); // 45 units wide at 9:16
        Screen.height = 2400;
        Engine.LoadScene("Map Scene");
        Engine.Frame();
        // Only the height changes, so the 45-unit width is kept. A size of 50 gives a view 100
        // units tall, an aspect of 0.45.
        Assert.Equal(50, Camera.main.orthographicSize, 3);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J09_BowlCatalog()
    {
        // Levels 1 to 3 give 7 stars. Bowl2 starts selected and unlocked, and Bowl3 shows progress
        // 7/12 as text and as fill.
        OpenMap(4, 3, 3, 1);
        Transform Entry(int i) => Play.Find("Bowl " + i).transform;
        // Child 1 of an entry's look is the selected mark and child 0 the unselected look; the
        // checks before and after selecting Bowl1 show this.
        bool Look(int i, int child) => Entry(i).GetChild(0).GetChild(child).gameObject.activeSelf;
        Assert.Equal("Bowl2", PlayerPrefsController.GetCurrentlySelectedBowl());
        Assert.Equal(1, PlayerPrefsController.GetBowlStatus("Bowl2"));
        Assert.Equal(BowlTypes.Bowl2, LevelGenerator.bowlType);
        Assert.True(Look(2, 1) && Look(1, 0) && !Look(1, 1));
        // An unlocked bowl hides its progress bar.
        Assert.False(Entry(2).GetChild(1).gameObject.activeSelf);
        Assert.Equal("7/12", Entry(3).GetChild(1).GetChild(1).GetComponent<Text>().text);
        Assert.Equal(7f / 12, Entry(3).GetChild(1).GetChild(0).GetComponent<Image>().fillAmount, 3);
        Transform hand = Play.Find("Guide Hand").transform;
        Assert.True(hand.localScale.x > 0.6f);

        // Opening the catalog blocks map input, hides the guide hand and moves the bowl tutorial
        // status to 2.
        Assert.True(Player.Press("Bowls"));
        Assert.True(RayCastController.disableInput);
        Assert.Equal(Vector3.zero, hand.localScale);
        Assert.Equal(2, PlayerPrefsController.GetBowlTutorialStatus());
        // Because of the input block, a level tap behind the open catalog does nothing and the
        // level stays 1.
        Tap(2);
        Player.Wait(0.5f);
        Assert.Equal(1, GameController.currentLevel);
        Assert.Equal(0, Play.Find("Bowl Catalog").transform.localPosition.y, 2);

        Assert.False(Player.Press("Select Bowl4")); // locked: 7 of its 18 stars
        // Selecting a bowl updates the stored choice, the generator's static bowl type and both
        // selected marks together.
        Assert.True(Player.Press("Select Bowl1"));
        Assert.Equal("Bowl1", PlayerPrefsController.GetCurrentlySelectedBowl());
        Assert.Equal(BowlTypes.Bowl1, LevelGenerator.bowlType);
        Assert.True(Look(1, 1) && !Look(2, 1));
        // Closing re-enables input, and half a second later the catalog has slid down to y -2000.
        Assert.True(Player.Press("Close Bowls"));
        Assert.False(RayCastController.disableInput);
        Player.Wait(0.5f);
        Assert.Equal(-2000, Play.Find("Bowl Catalog").transform.localPosition.y, 2);

        // After a reload the map shows the stored choice, and the hand stays hidden because the
        // tutorial is past.
        Engine.LoadScene("Map Scene");
        Engine.Frame();
        Assert.True(Look(1, 1) && Look(2, 0));
        Assert.Equal(Vector3.zero, Play.Find("Guide Hand").transform.localScale);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J25_LevelSelectAndTester()
    {
        Play.Open("Map Scene");
        Assert.Equal("3", Play.Find("Level Button 3").transform.GetChild(0).GetComponent<Text>().text);
        Assert.True(Player.Press("Level Button 3"));
        Assert.Equal(3, GameController.currentLevel);
        Assert.Equal("Game Scene", Engine.sceneName);

        GameObject tester = new GameObject("Tester");
        tester.AddComponent<LevelTester>();
        Player.Wait(1.9f);
        Assert.Equal(3, GameController.currentLevel);
        Player.Wait(0.6f);
        Assert.Equal(4, GameController.currentLevel);
        Assert.Equal("Game Scene", Engine.sceneName);
        Assert.False(tester);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void J26_EditorTools()
    {
        LevelMapController map = OpenMap(1);
        // The lists and level 7's label are emptied so the one frame with MapDesignerScript must
        // rebuild them: 300 levels, 30 islands, 31 part locks, with level 300 at index 299.
        map.levels.Clear(); map.islands.Clear(); map.partLocks.Clear();
        Button(7).GetChild(3).GetComponent<TextMeshPro>().text = "";
        map.gameObject.AddComponent<MapDesignerScript>();
        Engine.Frame();
        Assert.Equal((300, 30, 31), (map.levels.Count, map.islands.Count, map.partLocks.Count));
        Assert.Equal(Play.Find("300"), map.levels[299]);
        Assert.Equal("7", Button(7).GetChild(3).GetComponent<TextMeshPro>().text);

        // Each piece gets a PieceID and SetSpriteName. After one frame, ids 2 and 8 have a
        // reference_Point child at the positions checked below, while id 5 gets none.
        GameObject[] pieces = new[] { 2, 8, 5 }.Select(id =>
        {
            GameObject piece = new GameObject("piece " + id);
            piece.AddComponent<PieceID>().id = id;
            piece.AddComponent<SetSpriteName>();
            return piece;
        }).ToArray();

        // An old-style level: child 1/0 holds a wall, a winds group and a pins group; child 4 the pieces.
        GameObject level = new GameObject("Level 1");
        Transform[] parts = Enumerable.Range(0, 5).Select(i => Scenes.Obj("Part " + i, level.transform).transform).ToArray();
        Transform elements = Scenes.Obj("Elements", parts[1]).transform;
        GameObject wall = Scenes.SpriteObject("Wall Sprite", elements).gameObject;
        wall.AddComponent<BoxCollider2D>();
        Transform winds = Scenes.Obj("Winds", elements).transform;
        foreach (float x in new[] { 2f, -2f })
        {
            GameObject wind = Scenes.Obj("Wind Generator", winds, x, 0);
            Scenes.Obj("Effector", wind.transform);
            WindEffector effector = wind.AddComponent<WindEffector>();
            (effector.enabled, effector.isManuel, effector.finalSpeed, effector.period) = (false, x > 0, x, 3);
        }
        Scenes.Obj("Pin Head", Scenes.Obj("Double-SidePins", elements).transform);
        GameObject old = Scenes.SpriteObject("Old Piece", parts[4]).gameObject;
        old.GetComponent<SpriteRenderer>().sprite = new Sprite("wood_12");
        old.AddComponent<PieceID>();
        old.AddComponent<Rigidbody2D>();
        old.AddComponent<Obstacle>();
        old.AddComponent<CircleCollider2D>();
        // The converter processes its prefab list in that same frame.
        Test test = new GameObject("Converter").AddComponent<Test>();
        test.levelPrefabs = new List<GameObject> { level };
        test.defGameObject = new GameObject("Container");
        Engine.Frame();

        Assert.Equal(new[] { new Vector3(0, -0.56f, 0), new Vector3(0.56f, -0.56f, 0) },
            pieces.Take(2).Select(p => p.transform.Find("reference_Point").localPosition));
        Assert.Equal(0, pieces[2].transform.childCount);

        // The converted elements are three groups named Walls, Winds and Pins, in that order.
        Assert.Equal(new[] { "Walls", "Winds", "Pins" }, elements.children.Select(c => c.name));
        Transform wallDone = elements.GetChild(0).GetChild(0);
        Assert.Equal("Wall", wallDone.name);
        // The converted wall is renamed Wall and loses its collider.
        Assert.Null(wallDone.GetComponent<BoxCollider2D>());
        List<Transform> windsDone = elements.GetChild(1).children;
        Assert.Equal(2, windsDone.Count);
        // Each wind becomes a plain Wind object with no children and no WindEffector. A
        // WindProperties component now holds its values, and the sign of its x scale follows its
        // speed: 1 for speed 2, -1 for speed -2.
        Assert.All(windsDone, w => Assert.True(w.name == "Wind" && w.childCount == 0 && w.GetComponent<WindEffector>() == null));
        WindProperties right = windsDone[0].GetComponent<WindProperties>(), left = windsDone[1].GetComponent<WindProperties>();
        Assert.True(right.isManuel && !left.isManuel);
        Assert.Equal((2f, 3f, -2f), (right.finalSpeed, right.period, left.finalSpeed));
        Assert.Equal((1f, -1f), (windsDone[0].localScale.x, windsDone[1].localScale.x));
        Assert.Equal("Double-SidePin", elements.GetChild(2).GetChild(0).name);
        // The old piece takes its name and id from the number in its sprite name, wood_12 giving
        // piece.12 and id 12. Its renderer, Obstacle and collider are removed.
        Assert.Equal(("piece.12", 12), (old.name, old.GetComponent<PieceID>().id));
        Assert.True(old.GetComponent<SpriteRenderer>() == null && old.GetComponent<Obstacle>() == null && old.GetComponent<CircleCollider2D>() == null);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void BorderLevelIsATenthLevelWhoseNextIsLocked()
    {
        LevelMapController map = OpenMap(10);
        // With level 10 the highest, level 10 counts as a border level; level 9 does not.
        map.GoToLevel(10);
        Assert.True(GameController.borderLevel);
        map.GoToLevel(9);
        Assert.False(GameController.borderLevel);
        PlayerPrefsController.SetHighestLevelUnlocked(11);
        // Once level 11 is unlocked, level 10 stops being a border level, yet the current level is
        // still set.
        map.GoToLevel(10);
        Assert.False(GameController.borderLevel);
        Assert.Equal(10, GameController.currentLevel);
    }

    [Fact]
    public void IslandOpensAtItsStarCap()
    {
        // 14 stars keep part 1 closed, and its lock shows the cap 15 next to the count 14.
        LevelMapController map = OpenMap(10, 3, 3, 3, 3, 2);
        Assert.True(Lock(map, 1).GetChild(0).gameObject.activeSelf);
        Assert.False(Lock(map, 1).GetChild(1).gameObject.activeSelf);
        Assert.Equal("15", Lock(map, 1).GetChild(0).GetChild(4).GetComponent<TextMeshPro>().text);
        Assert.Equal("14", Lock(map, 1).GetChild(0).GetChild(5).GetComponent<TextMeshPro>().text);

        // At exactly 15 stars part 1 opens and part 2 shows its closed look.
        map = OpenMap(10, 3, 3, 3, 3, 3);
        Assert.False(Lock(map, 1).GetChild(0).gameObject.activeSelf);
        Assert.True(Lock(map, 1).GetChild(1).gameObject.activeSelf);
        Assert.True(Lock(map, 2).GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void StarRepairCountsUpToTheFirstLockedLevel()
    {
        // First map load of an install: progress goes back to level 1.
        Play.Boot();
        PlayerPrefsController.SetHighestLevelUnlocked(5);
        PlayerPrefsController.SetLevelStatus(1, 2);
        Engine.LoadScene("Map Scene");
        Engine.Frame();
        Assert.Equal((1, 0, 0), (PlayerPrefsController.GetHighestLevelUnlocked(), PlayerPrefsController.GetLevelStatus(1),
            PlayerPrefsController.GetTotalEarnedStarCount()));
        Assert.Equal(1, PlayerPrefs.GetInt("version2Reset"));

        // Statuses clamp 7 to 3 and -4 to 0, and level 3 keeps its 3. The total counts only levels
        // below the first locked one, so 3 + 0 = 3.
        OpenMap(2, 7, -4, 3);
        Assert.Equal((3, 0, 3, 3), (PlayerPrefsController.GetLevelStatus(1), PlayerPrefsController.GetLevelStatus(2),
            PlayerPrefsController.GetLevelStatus(3), PlayerPrefsController.GetTotalEarnedStarCount()));

        // A negative highest level is repaired to 0, then the top bound reads level index -1 and throws.
        OpenMap(-3, 2);
        Assert.Equal((0, 0), (PlayerPrefsController.GetHighestLevelUnlocked(), PlayerPrefsController.GetTotalEarnedStarCount()));
        Assert.Contains(Engine.errors, e => e.StartsWith("ArgumentOutOfRangeException"));
    }
}
