/*
 * Each test starts a scene with Load and drives it with Play, then checks the printed text or the
 * components' fields directly. Load resets the held axes and the random seed, rebuilds the scene
 * registry, loads a scene and runs one frame so that every Start has run. Play returns what the
 * commands print. Input, Random and Engine's object list are static and shared, which works
 * because xUnit runs the tests of one class one after another.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Plays the scenes that the example builds, through its commands and the engine stand-in's frames.
/// </summary>
public class GameTests
{
    static void Load(int scene)
    {
        Input.axes.Clear();
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Play("wait 1");
    }

    static string Play(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
        {
            Program.Run(command, output);
        }
        return output.ToString();
    }

    static T Find<T>()
    {
        // Throws IndexOutOfRangeException when no active object has a T.
        return Object.FindObjectsOfType<T>()[0];
    }

    static string[] BoardRows()
    {
        // Skips the "scene N" line and keeps the 20 board rows, top row (y = 19) first. This only
        // fits scenes with no canvas and one 20 by 20 grid.
        return Play("show").Split('\n').Skip(1).Take(20).ToArray();
    }

    [Fact]
    public void IntroAdvancesOnKeyIgnoresFastPressesAndStaysOnLast()
    {
        Load(0);
        // The test expects a press to count only after 0.3 s on a screen, and the last screen to
        // stay.
        Assert.Contains("screen Intro1", Play("wait 3", "show"));
        Assert.Contains("screen Intro2", Play("key", "show"));
        Assert.Contains("screen Intro2", Play("key", "show"));
        Assert.Contains("screen Intro3", Play("wait 3", "key", "show"));
        Assert.Contains("screen Intro3", Play("wait 3", "key", "show"));
    }

    [Fact]
    public void MenuButtonsOpenTheirScenes()
    {
        // Each button is tried on a freshly loaded menu, since a click replaces the scene.
        foreach ((string button, int scene) in new[] { ("SP", 2), ("NP", 1), ("MEP", 3) })
        {
            Load(0);
            Assert.Contains("scene " + scene, Play("click " + button, "show"));
        }
    }

    [Fact]
    public void BoardIsGeneratedAndDrawnByType()
    {
        Load(3);
        GridLayout grid = Find<GridLayout>();
        string[] rows = BoardRows();
        Assert.Equal(400, grid.Grid.Length);
        for (int y = 0; y < 20; y++)
        {
            for (int x = 0; x < 20; x++)
            {
                // Uses rows[19 - y] because Show prints the highest y first; the symbol is indexed
                // by the TileType value.
                Assert.Equal(".=^#"[(int)grid.GetGridCell(x, y).TileType], rows[19 - y][x]);
            }
        }
        string drawn = string.Concat(rows);
        Assert.True(drawn.Contains('.') && drawn.Contains('^') && drawn.Contains('#') && !drawn.Contains('='));
    }

    [Fact]
    public void FoodSpawnsUpToItsAmountInsideTheBoardAndWanders()
    {
        Load(2);
        Play("wait 5");
        FoodManager foodManager = Find<FoodManager>();
        GridLayout grid = Find<GridLayout>();
        int count = foodManager.food.Count;
        Vector3[] before = foodManager.food.Select(f => f.transform.position).ToArray();
        Play("wait 10");
        // After about 0.6 s at least foodAmount (5) pieces exist, and ten more frames leave the
        // count unchanged.
        Assert.True(count >= foodManager.foodAmount);
        Assert.Equal(count, foodManager.food.Count);
        Assert.Contains(foodManager.food, f => !f.transform.position.Equals(before[foodManager.food.IndexOf(f)]));
        foreach (FoodController food in foodManager.food)
        {
            Assert.True(grid.GetCellIndexesFromWorldPos(new Vector2(food.transform.position.x, food.transform.position.z), out int x, out int y));
            Assert.Equal(new[] { x, y }, food.position);
            Assert.Contains(food, foodManager.CheckFood(new[] { x, y }));
        }

        // With four types, the special roll reaches index 2 (Golden here) as well as index 1.
        foodManager.foodTypes = foodManager.foodTypes.Append(foodManager.foodTypes[0]).ToArray();
        foodManager.chanceForSpecial = 1;
        foodManager.foodAmount = 50;
        Play("wait 10");
        Assert.Contains(foodManager.food, f => f.gameObject.name == "Golden(Clone)");
    }

    [Fact]
    public void PlayerMovesOnItsAxisAndIsBlockedByEdgeBuildingAndPlayer()
    {
        Load(2);
        GridLayout grid = Find<GridLayout>();
        // Row 0 is made grass and (0,1) a building, so from AAA's start at (0,0) a move down meets
        // the edge and a move up meets the building.
        for (int x = 0; x < 20; x++)
        {
            grid.GetGridCell(x, 0).TileType = TileType.Grass;
        }
        grid.GetGridCell(0, 1).TileType = TileType.Building;
        PlayerController player = Object.FindObjectsOfType<PlayerController>().First(p => p.id == "AAA");
        Play("hold Vertical_A -1", "wait 3", "hold Vertical_A 1", "wait 3", "hold Vertical_A 0");
        Assert.Equal(new[] { 0, 0 }, player.currentGridPos);
        // If an instruction comes every frame, each cell takes three frames: one to take the
        // instruction and two to glide. The 18 cells need 54 of the 60 frames, and BBB at (19,0)
        // stops AAA at 18.
        Play("hold Horizontal_A 1", "wait 60", "hold Horizontal_A 0");
        Assert.Equal(new[] { 18, 0 }, player.currentGridPos);
        // Cell 18's centre is x 8.5, one cell left of BBB's 9.5; the height 0.5 is kept.
        Assert.Equal(new Vector3(8.5f, 0.5f, -9.5f), player.transform.position);
        Assert.Contains("BBB cell 19,0", Play("show"));
    }

    [Fact]
    public void InputThresholdsAndDirectionPriority()
    {
        Load(2);
        Play("hold Horizontal_A 0.3", "hold Horizontal_C 0.3", "hold Vertical_B 1", "hold Horizontal_B -1");
        IEnumerable<string> instructions = Find<FakeNetwork>().GetInstructionObjects().Select(i => i.ID + i.Action);
        // Actions are 0 up, 1 right, 2 down, 3 left. BBB, holding both axes, is expected to get
        // left, CCC right, and AAA nothing.
        Assert.Equal(new[] { "BBB3", "CCC1" }, instructions);
    }

    [Fact]
    public void EatingScoresShowsPointsAndReplacesTheFood()
    {
        Load(2);
        Play("wait 2");
        FoodManager foodManager = Find<FoodManager>();
        FoodController food = foodManager.food[0];
        int points = food.GetComponent<BasicBitch>().pointReward;
        // Moving the food onto AAA's starting cell makes AAA eat it on the next frame.
        food.position = new[] { 0, 0 };
        string shown = Play("wait 1", "show");
        Assert.Contains($"AAA cell 0,0 score {points}", shown);
        Assert.Contains($"scores AAA  {points} |", shown);
        Assert.Contains($"floating +{points}", shown);
        Assert.DoesNotContain(food, foodManager.food);
        // The label's lifeTime is 1 s, which ten 0.1 s frames reach.
        Assert.DoesNotContain("floating", Play("wait 10", "show"));
        Assert.True(foodManager.food.Count >= foodManager.foodAmount);
    }

    [Fact]
    public void EditorClickSelectsCellAndDropdownSetsItsType()
    {
        Load(3);
        GridLayout grid = Find<GridLayout>();
        Assert.Equal(new[] { "Grass", "Road", "Scenery", "Building" }, grid.TileTypeDropDown.options.Select(o => o.text));
        // The downward ray from screen (0.5, -2.5) meets world (0.5, -2.5), which the grid is
        // expected to report as cell (10,7).
        Assert.Contains("text X: 10 Y: 7", Play("mouse 0.5 -2.5", "show"));
        Play("pick 1", "wait 2");
        Assert.Equal(TileType.Road, grid.GetGridCell(10, 7).TileType);
        // Row 12 of the printout is y = 7, since 19 - 7 = 12.
        Assert.Equal('=', BoardRows()[12][10]);
    }

    [Fact]
    public void LevelsSaveAndLoadAndAFailedLoadKeepsTheBoard()
    {
        string level = Path.Combine(Application.dataPath, "HiLevel.lvl");
        // Deleted first so that a file left by an earlier run cannot pass the Exists check.
        File.Delete(level);
        Load(3);
        Play("type HiLevel", "click Save");
        Assert.True(File.Exists(level));
        TileType[] saved = Find<GridLayout>().Grid.Select(c => c.TileType).ToArray();
        Load(2);
        Play("click Load");
        Assert.Equal(saved, Find<GridLayout>().Grid.Select(c => c.TileType));

        using (Stream stream = File.Create(Path.Combine(Application.dataPath, "NotAGrid.lvl")))
        {
            new BinaryFormatter().Serialize(stream, new List<int> { 1 });
        }
        // 100 cells, a 10 by 10 grid, against the board's 400.
        using (Stream stream = File.Create(Path.Combine(Application.dataPath, "Small.lvl")))
        {
            new BinaryFormatter().Serialize(stream, Enumerable.Range(0, 100).Select(i => new GridCell(i % 10, i / 10)).ToArray());
        }
        Load(3);
        GridCell[] board = Find<GridLayout>().Grid;
        Play("type Missing", "click Load", "type NotAGrid", "click Load", "type Small", "click Load");
        // A missing file, a file of the wrong type and one of the wrong size all leave the same
        // array in place.
        Assert.Same(board, Find<GridLayout>().Grid);
    }

    [Fact]
    public void CameraPansWithIJKL()
    {
        Load(2);
        Assert.Contains("camera 5 20 0", Play("pan L", "show"));
        Assert.Contains("camera 5 20 5", Play("pan I", "show"));
        Assert.Contains("camera 0 20 0", Play("pan J", "pan K", "show"));
    }

    [Fact]
    public void ColorSetTurnsItsRendererRed()
    {
        Load(2);
        string shown = Play("show");
        Assert.Matches("AAA .* colour 1,0,0", shown);
        // BBB keeps the material's default white.
        Assert.Matches("BBB .* colour 1,1,1", shown);
    }
}
