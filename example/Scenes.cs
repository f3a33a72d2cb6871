/*
 * Builds each scene in code and registers the builders in Engine.scenes, which Engine.Load calls
 * after clearing the previous scene's objects. Index 0 is the intro menu. Indexes 1 and 2 both
 * build the game board with its managers, food types and four players, and 3 builds the board
 * alone in editor mode. Objects made with new GameObject are scene objects. Engine.Prefab objects
 * are templates that the frame loop and FindObjectsOfType skip until Instantiate copies them.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's four scenes, made in code as the scene files would hold them.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.scenes[0] = Menu;
        Engine.scenes[1] = Game;
        Engine.scenes[2] = Game;
        Engine.scenes[3] = () => Board(true);
    }

    static void Menu()
    {
        CanvasScript canvas = new GameObject("Canvas").AddComponent<CanvasScript>();
        canvas.gameObjects = new[] { new GameObject("Intro1"), new GameObject("Intro2"), new GameObject("Intro3") };
        canvas.ButtonSP = Add<Button>("SP");
        canvas.ButtonNP = Add<Button>("NP");
        canvas.ButtonMEP = Add<Button>("MEP");
    }

    static GridLayout Board(bool mapEditor)
    {
        GameObject board = new GameObject("Board");
        board.transform.localScale = new Vector3(2, 1, 2);
        board.AddComponent<EventSystem>();
        GridLayout grid = board.AddComponent<GridLayout>();
        grid.Width = grid.Height = 20;
        grid.MapEditor = mapEditor;
        // The prefabs are listed in TileType's order, and their names are the ones Show maps to
        // symbols once "(Clone)" is stripped.
        grid.TilePrefabs = new[] { "Grass", "Road", "Scenery", "Building" }.Select(Engine.Prefab).ToArray();
        grid.DrawableObject = new GameObject("Tiles");
        grid.Panel = new GameObject("Panel");
        grid.Panel.AddComponent<GraphicRaycaster>();
        grid.TileTypeDropDown = Add<Dropdown>("TileType");
        grid.Text = Add<Text>("Text");
        grid.inputFieldEdytor = Add<InputField>("LevelName");
        grid.inputFieldConnection = Add<InputField>("Connection");
        grid.SaveLevelButton = Add<Button>("Save");
        grid.Loadbuttons = new[] { Add<Button>("Load") };
        grid.Camera = Add<Camera>("Camera");
        // The camera sits 20 units above the origin. ScreenPointToRay offsets a screen point's x
        // and y from the camera's x and z, so screen (0.5, -2.5) lands on world (0.5, -2.5).
        grid.Camera.transform.position = new Vector3(0, 20, 0);
        return grid;
    }

    static void Game()
    {
        GridLayout grid = Board(false);
        GameObject managers = new GameObject("Managers");
        GameManager manager = managers.AddComponent<GameManager>();
        FoodManager foodManager = managers.AddComponent<FoodManager>();
        FakeNetwork network = managers.AddComponent<FakeNetwork>();
        // Both managers share this one grid, and the players reach it through manager.gridLayout.
        manager.gridLayout = foodManager.gridLayout = grid;
        manager.topScores = Enumerable.Range(1, 4).Select(i => Add<TextMeshProUGUI>("TopScore" + i)).ToArray();
        foodManager.foodAmount = 5;
        foodManager.avgRatePerSec = 2;
        foodManager.chanceForSpecial = 0.3f;
        foodManager.yOffset = 0.5f;
        // One points-text template with a ShortLife, shared by all three food types as the label
        // shown when they are eaten.
        GameObject text = Engine.Prefab("PointsText");
        text.AddComponent<TextMeshProUGUI>();
        text.AddComponent<ShortLife>();
        foodManager.foodTypes = new[] { Food("Basic", 1, text), Food("Special", 3, text), Food("Golden", 5, text) };
        string[] ids = { "AAA", "BBB", "CCC", "DDD" };
        for (int i = 0; i < ids.Length; i++)
        {
            GameObject player = new GameObject(ids[i]);
            // Corners by index: AAA (-9.5, -9.5), BBB (9.5, -9.5), CCC (-9.5, 9.5), DDD (9.5,
            // 9.5), all at height 0.5.
            player.transform.position = new Vector3(i % 2 == 0 ? -9.5f : 9.5f, 0.5f, i < 2 ? -9.5f : 9.5f);
            player.AddComponent<PlayerScore>();
            PlayerController controller = player.AddComponent<PlayerController>();
            controller.id = ids[i];
            controller.manager = manager;
            controller.network = network;
            MeshRenderer renderer = player.AddComponent<MeshRenderer>();
            // Only AAA gets a ColorSet; the others keep the material's default white.
            if (i == 0)
            {
                player.AddComponent<ColorSet>().render = renderer;
            }
        }
    }

    static GameObject Food(string name, int points, GameObject text)
    {
        GameObject food = Engine.Prefab(name);
        FoodController controller = food.AddComponent<FoodController>();
        controller.speed = 2;
        controller.staminaTime = 3;
        controller.regenerateStaminaTime = 0.5f;
        BasicBitch eatable = food.AddComponent<BasicBitch>();
        eatable.pointReward = points;
        eatable.text = text;
        return food;
    }

    static T Add<T>(string name) where T : Component, new()
    {
        // Each object is named so that commands such as "click Save" can find it.
        return new GameObject(name).AddComponent<T>();
    }
}
