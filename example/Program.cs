/*
 * Drives the game from text. Main seeds the random generator from an optional first argument,
 * builds the scenes, loads scene 0 and runs one frame, then passes each input line to Run. Run
 * turns one command into input state or a UI call, then advances frames through Engine.Frame. Show
 * prints the scene as text. A failing command only prints its exception message, and the loop goes
 * on.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the engine: loads the menu, then plays the scenes from typed commands, one
/// a line.
/// </summary>
public static class Program
{
    const float FrameLength = 0.1f;

    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            UnityEngine.Random.InitState(int.Parse(args[0]));
        }
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame(FrameLength);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line, Console.Out);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }

    /// <summary>
    /// Runs one command, then one frame, or as many as the command says.
    /// </summary>
    public static void Run(string line, TextWriter output)
    {
        // Repeated spaces count as one. An empty line has no words, so FirstOrDefault gives null
        // and the help text is printed.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "key":
                // Engine.Frame resets anyKeyDown at the end of the frame, so a press lasts one
                // frame.
                Input.anyKeyDown = true;
                break;
            case "click":
                // Buttons are matched by their game object's name, which Scenes sets through Add;
                // First throws when no active button matches.
                Find<Button>().First(b => b.gameObject.name == words[1]).onClick.Invoke();
                break;
            case "hold":
                // The axis keeps this value across later commands until another hold changes it,
                // for example to 0.
                Input.axes[words[1]] = float.Parse(words[2]);
                break;
            case "pan":
                Input.keys.Add(Enum.Parse<KeyCode>(words[1]));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                Find<GridLayout>()[0].gameObject.SendMessage("OnMouseDown");
                break;
            case "pick":
                Find<GridLayout>()[0].TileTypeDropDown.value = int.Parse(words[1]);
                break;
            case "type":
                Find<GridLayout>()[0].inputFieldEdytor.text = string.Join(" ", words.Skip(1));
                break;
            case "wait":
                // A count of 0 or less runs no frame, but the held keys are still cleared.
                frames = int.Parse(words[1]);
                break;
            case "show":
                Show(output);
                // Neither show nor an unknown command advances a frame.
                return;
            default:
                output.WriteLine("commands: key, click NAME, hold AXIS VALUE, pan KEY, mouse X Y, pick N, type TEXT, wait N, show");
                return;
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(FrameLength);
        }
        // Clearing here means a pan key acts only during the frames of its own command.
        Input.keys.Clear();
    }

    /// <summary>
    /// Prints what a player would see: the intro screen, or the board as drawn with food and
    /// players over it, the camera, the editor's text, the score labels and the players.
    /// </summary>
    static void Show(TextWriter output)
    {
        output.WriteLine("scene " + Engine.scene);
        foreach (CanvasScript canvas in Find<CanvasScript>())
        {
            output.WriteLine("screen " + canvas.gameObjects.First(g => g.activeSelf).name);
        }
        foreach (GridLayout grid in Find<GridLayout>())
        {
            char[][] rows = Enumerable.Range(0, grid.Height).Select(_ => new string(' ', grid.Width).ToCharArray()).ToArray();
            void Put(Transform t, char symbol)
            {
                if (grid.GetCellIndexesFromWorldPos(new Vector2(t.position.x, t.position.z), out int x, out int y))
                {
                    rows[y][x] = symbol;
                }
            }
            string[] tiles = { "Grass", "Road", "Scenery", "Building" };
            foreach (Transform tile in Find<Transform>().Where(t => t.parent == grid.DrawableObject.transform))
            {
                // A copied tile is named like "Road(Clone)". Without the suffix, its index in
                // tiles picks the symbol: Grass '.', Road '=', Scenery '^', Building '#'.
                Put(tile, ".=^#"[Array.IndexOf(tiles, tile.gameObject.name.Replace("(Clone)", ""))]);
            }
            // Food is drawn after tiles and players after food, so in a shared cell the later
            // symbol wins; a player shows the first letter of its id.
            Array.ForEach(Find<FoodController>(), food => Put(food.transform, '*'));
            Array.ForEach(Find<PlayerController>(), player => Put(player.transform, player.id[0]));
            // The rows are reversed so the highest y prints first and row 0 is the last board
            // line.
            foreach (char[] row in rows.Reverse())
            {
                output.WriteLine(new string(row));
            }
            Vector3 camera = grid.Camera.transform.position;
            output.WriteLine($"camera {camera.x} {camera.y} {camera.z}");
            // Newlines become spaces so the text fits on one output line.
            output.WriteLine("text " + grid.Text.text?.Replace('\n', ' '));
        }
        foreach (GameManager manager in Find<GameManager>())
        {
            output.WriteLine("scores " + string.Join(" | ", manager.topScores.Select(t => t.text)));
        }
        foreach (ShortLife floating in Find<ShortLife>())
        {
            output.WriteLine("floating " + floating.GetComponent<TMPro.TextMeshProUGUI>().text);
        }
        foreach (PlayerController player in Find<PlayerController>())
        {
            Color colour = player.GetComponent<MeshRenderer>().material.color;
            output.WriteLine($"{player.id} cell {player.currentGridPos[0]},{player.currentGridPos[1]} score {player.score.score} colour {colour.r},{colour.g},{colour.b}");
        }
    }

    static T[] Find<T>()
    {
        return UnityEngine.Object.FindObjectsOfType<T>();
    }
}
