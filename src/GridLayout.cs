/*
 * Owns the tile map: a Width by Height array of GridCell stored row by row at index x + y * Width,
 * drawn as one tile prefab instance per cell around this object's position. It converts between
 * world XZ positions and cell indexes, which other components use to place food and to check
 * collisions. In editor mode, a click selects a cell and the dropdown changes its type. Levels are
 * saved and loaded as binary .lvl files, and loading accepts only the grid's own types. The IJKL
 * keys pan the camera.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GridLayout : MonoBehaviour
{
    /// <summary>
    /// Cell counts along world X and Z; the plane's scaled size is divided between them.
    /// </summary>
    public int Width;
    public int Height;
    public bool MapEditor;
    public GameObject Panel;
    public Dropdown TileTypeDropDown;
    public Toggle CollidableCheckBox;
    public Text Text;
    public LayerMask LayerMask;
    public LayerMask UILayerMask;
    public Camera Camera;

    public Button SaveLevelButton;
    public GameObject[] TilePrefabs;
    public Button[] Loadbuttons;
    public InputField inputFieldEdytor;
    public InputField inputFieldConnection;
    /// <summary>
    /// The cell last clicked in editor mode; dropdown changes are written to it.
    /// </summary>
    private GridCell CurrentGridCell;
    private GraphicRaycaster raycaster;
    private EventSystem eventSystem;
    public GridCell[] Grid { get; set; }
    /// <summary>
    /// Time of the last editor redraw, in milliseconds.
    /// </summary>
    private float timeCounter;
    private string UnityPath;
    public string defaultPath;
    /// <summary>
    /// Tile instances from the last Draw, destroyed before the next Draw.
    /// </summary>
    private List<GameObject> gameObjectsToDraw;
    public GameObject DrawableObject;
    /// <summary>
    /// Draw does nothing until Start has built Grid.
    /// </summary>
    private bool GridInicialized = false;

    // Start is called before the first frame update
    public void Start()
    {
        UnityPath = Application.dataPath;
        // The inspector value of defaultPath is replaced, so saves and loads use
        // Application.dataPath unless the field is changed later.
        defaultPath = UnityPath;
        // Default level name for loading outside the editor.
        inputFieldConnection.text = "HiLevel";
        timeCounter = Time.time * 1000;
        gameObjectsToDraw = new List<GameObject>();
        // Grid is filled before GenerateGrid runs because GenerateGrid reads cells through
        // GetGridCell, which indexes Grid rather than the array being built.
        Grid = new GridCell[Width * Height];
        for (int x = 0; x < Width; x++)
        {
            for (int y = 0; y < Height; y++)
            {
                Grid[x + y * Width] = new GridCell(x, y);
            }
        }
        GridInicialized = true;
        // Each GridCell constructor rolls its own type, so the tiles come from this second build;
        // the first build only serves the lookups.
        Grid = GenerateGrid();
        Panel.SetActive(MapEditor);
        if (MapEditor)
        {
            TileTypeDropDown.options = new List<Dropdown.OptionData>();
            // Options follow Enum.GetValues order, and the change handler casts the option index
            // straight to TileType.
            foreach (TileType enumValue in Enum.GetValues(typeof(TileType)))
            {
                TileTypeDropDown.options.Add(new Dropdown.OptionData(enumValue.ToString()));
            }
        }
        foreach (Button b in Loadbuttons)
        {
            b.onClick.AddListener(() => OnLoadButtonClick(b));
        }
        TileTypeDropDown.onValueChanged.AddListener((int _) => OnTileTypeDropDownValueChange(TileTypeDropDown));
        SaveLevelButton.onClick.AddListener(() => OnSaveLevelButtonClick(SaveLevelButton));
        // OnMouseDown needs both to test whether a click landed on the UI panel.
        raycaster = Panel.GetComponent<GraphicRaycaster>();
        eventSystem = GetComponent<EventSystem>();
        Draw();
    }

    private void OnLoadButtonClick(Button sender)
    {
        string name = string.Empty;
        if (MapEditor)
        {
            // The level name comes from whichever input field matches the current mode.
            name = inputFieldEdytor?.text;
        }
        else
        {
            name = inputFieldConnection?.text;
        }
        // On failure, Grid and the drawn tiles stay as they were.
        if (LoadGridFromFile(defaultPath, out GridCell[] cells, name))
        {
            Grid = cells;
            Draw();
        }
    }

    private void OnSaveLevelButtonClick(Button sender)
    {
        string name = string.Empty;
        if (MapEditor)
        {
            name = inputFieldEdytor?.text;
        }
        // The result is ignored; SaveGridToFile only prints failures.
        SaveGridToFile(defaultPath, name);
    }

    private void OnTileTypeDropDownValueChange(Dropdown sender)
    {
        if (CurrentGridCell != null)
        {
            // The selected cell object is changed in place, and SetGridCell stores it back at its
            // own X and Y.
            CurrentGridCell.TileType = (TileType)sender.value;
            SetGridCell(CurrentGridCell);
        }
    }

    public void Draw()
    {
        if (GridInicialized)
        {
            // Rebuilds every tile instance from Grid; destroyed objects disappear at the end of
            // the frame.
            for(int i = 0; i<gameObjectsToDraw.Count; i++)
            {
                Destroy(gameObjectsToDraw[i]);
            }
            gameObjectsToDraw = new List<GameObject>();
            foreach (GridCell gridCell in Grid)
            {
                GameObject gm;
                // Grass, Road and Scenery take prefabs 0 to 2; every other type, Building
                // included, takes prefab 3, so TilePrefabs needs at least four entries.
                switch (gridCell.TileType)
                {
                    case TileType.Grass:
                        gm = TilePrefabs[0];
                        break;
                    case TileType.Road:
                        gm = TilePrefabs[1];
                        break;
                    case TileType.Scenery:
                        gm = TilePrefabs[2];
                        break;
                    default:
                        gm = TilePrefabs[3];
                        break;
                }
                Vector3 position = gm.transform.position;
                // The conversion fails only on an exception; in that case the prefab's own
                // position is used.
                if (GetWorldPosFromCellIndexes(gridCell.X, gridCell.Y, out Vector2 worldPos))
                {
                    // The copy is placed on its cell; the prefab asset itself is left where it is.
                    position = new Vector3(worldPos.x, 0, worldPos.y);
                }
                gameObjectsToDraw.Add(Instantiate(gm, position, gm.transform.rotation, DrawableObject.transform));
            }
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (MapEditor)
        {
            // In editor mode, the map is redrawn from scratch every 100 ms so that dropdown edits
            // show up.
            if (Time.time * 1000 - timeCounter > 100)
            {
                Draw();
                timeCounter = Time.time * 1000;
            }
        }
        float pionowo = 0;
        float poziomo = 0;
        // Opposite keys cancel. Each held key moves the camera 5 units per frame along its local
        // axes, since Translate defaults to Space.Self.
        if (Input.GetKey(KeyCode.I))
        {
            pionowo += 1;
        }
        if (Input.GetKey(KeyCode.K))
        {
            pionowo += -1;
        }

        if (Input.GetKey(KeyCode.L))
        {
            poziomo += 1;
        }
        if (Input.GetKey(KeyCode.J))
        {
            poziomo += -1;
        }

        float distance = 5f;
        Vector3 translation = new Vector3(poziomo * distance, 0, pionowo * distance);
        Camera.transform.Translate(translation);
    }

    /// <summary>
    /// Unity calls this when the mouse is pressed over this object's collider.
    /// </summary>
    public void OnMouseDown()
    {
        if (MapEditor)
        {
            var clickPosition = Input.mousePosition;
            Ray ray = Camera.ScreenPointToRay(clickPosition);

            PointerEventData ped = new PointerEventData(eventSystem);

            ped.position = clickPosition;

            List<RaycastResult> results = new List<RaycastResult>();
            // Any hit on the panel's UI means the click was meant for the UI, so no cell is
            // selected.
            raycaster.Raycast(ped, results);

            if (results.Count <= 0)
            {
                // The ray reaches 1000 units and hits only objects on LayerMask; the hit point's X
                // and Z become the 2D world position.
                if (Physics.Raycast(ray, out RaycastHit raycastHit, 1000, LayerMask))
                {
                    Vector2 worldPosition = new Vector2(raycastHit.point.x, raycastHit.point.z);
                    GridCell gridCell = null;
                    if (GetCellIndexesFromWorldPos(worldPosition, out int x, out int y))
                    {
                        gridCell = GetGridCell(x, y);
                    }
                    if (gridCell != null)
                    {
                        CurrentGridCell = gridCell;
                        Text.text = string.Format("X: {0}\nY: {1}", gridCell.X, gridCell.Y);
                        // Setting the dropdown fires its change handler when the value differs,
                        // which writes the same type back to this cell.
                        TileTypeDropDown.value = (int)gridCell.TileType;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Builds a fresh array with one randomly typed cell per index and returns it.
    /// </summary>
    public GridCell[] GenerateGrid()
    {
        GridCell[] grids = new GridCell[Width * Height];
        for (int x = 0; x < Width; x++)
        {
            for (int y = 0; y < Height; y++)
            {
                grids[x + y * Width] = new GridCell(x, y);
            }
        }
        for (int x = 0; x < Width; x++)
        {
            for (int y = 0; y < Height; y++)
            {
                var tmpCell = GetGridCell(x, y);
                GetNumberOfStraightMatchedCells(tmpCell, TileType.Building, grids);
                int numberOfMatchedCells = GetNumberOfStraightMatchedCells(tmpCell, TileType.Building, grids);
                numberOfMatchedCells = GetNumberOfDiagonalMatchedCells(tmpCell, TileType.Building, grids);
            }
        }
        return grids;
    }

    /// <summary>
    /// Counts the up, left, right and down neighbours of the given type, skipping sides past the
    /// edge: at (0,0), only (1,0) and (0,1) are checked.
    /// </summary>
    public int GetNumberOfStraightMatchedCells(GridCell gridCell, TileType testedTileType, GridCell[] gridCells)
    {
        int tmpX = gridCell.X, tmpY = gridCell.Y, mapW = Width, mapH = Height, matchedCount = 0;
        if (tmpY > 0 && tmpX >= 0)
        {
            if (GetCellState(tmpX, tmpY - 1, testedTileType, gridCells))
            {
                matchedCount += 1;
            }
        }
        if (tmpX > 0)
        {
            if (GetCellState(tmpX - 1, tmpY, testedTileType, gridCells))
            {
                matchedCount += 1;
            }
        }
        if (tmpX < mapW - 1)
        {
            if (GetCellState(tmpX + 1, tmpY, testedTileType, gridCells))
            {
                matchedCount += 1;
            }
        }
        if (tmpY < mapH - 1 && tmpX >= 0)
        {
            if (GetCellState(tmpX, tmpY + 1, testedTileType, gridCells))
            {
                matchedCount += 1;
            }
        }
        return matchedCount;
    }

    /// <summary>
    /// Counts the four corner neighbours of the given type; in a 3 by 3 grid, cell (0,0) has only
    /// (1,1) to test, and the centre has all four.
    /// </summary>
    public int GetNumberOfDiagonalMatchedCells(GridCell gridCell, TileType testedTileType, GridCell[] gridCells)
    {
        int tmpX = gridCell.X, tmpY = gridCell.Y, mapW = Width, mapH = Height, matchedCount = 0;
        if (tmpY > 0)
        {
            if (tmpX > 0)
            {
                if (GetCellState(tmpX - 1, tmpY - 1, testedTileType, gridCells))
                {
                    matchedCount += 1;
                }
            }
            if (tmpX < mapW - 1)
            {
                if (GetCellState(tmpX + 1, tmpY - 1, testedTileType, gridCells))
                {
                    matchedCount += 1;
                }
            }
        }
        if (tmpY < mapH - 1)
        {
            if (tmpX > 0)
            {
                if (GetCellState(tmpX - 1, tmpY + 1, testedTileType, gridCells))
                {
                    matchedCount += 1;
                }
            }
            if (tmpX < mapW - 1)
            {
                if (GetCellState(tmpX + 1, tmpY + 1, testedTileType, gridCells))
                {
                    matchedCount += 1;
                }
            }
        }
        return matchedCount;
    }

    /// <summary>
    /// Counts all eight neighbours of the given type, combining the straight and diagonal checks; a
    /// corner cell has three to test.
    /// </summary>
    public int GetNumberOfMatchedCells(GridCell gridCell, TileType testedTileType, GridCell[] gridCells)
    {
        int tmpX = gridCell.X, tmpY = gridCell.Y, mapW = Width, mapH = Height, matchedCount = 0;
        if (tmpY > 0)
        {
            if (tmpX > 0)
            {
                if (GetCellState(tmpX - 1, tmpY - 1, testedTileType, gridCells))
                {
                    matchedCount += 1;
                }
            }
            if (tmpX >= 0)
            {
                if (GetCellState(tmpX, tmpY - 1, testedTileType, gridCells))
                {
                    matchedCount += 1;
                }
            }
            if (tmpX < mapW - 1)
            {
                if (GetCellState(tmpX + 1, tmpY - 1, testedTileType, gridCells))
                {
                    matchedCount += 1;
                }
            }
        }
        if (tmpX > 0)
        {
            if (GetCellState(tmpX - 1, tmpY, testedTileType, gridCells))
            {
                matchedCount += 1;
            }
        }
        if (tmpX < mapW - 1)
        {
            if (GetCellState(tmpX + 1, tmpY, testedTileType, gridCells))
            {
                matchedCount += 1;
            }
        }
        if (tmpY < mapH - 1)
        {
            if (tmpX > 0)
            {
                if (GetCellState(tmpX - 1, tmpY + 1, testedTileType, gridCells))
                {
                    matchedCount += 1;
                }
            }
            if (tmpX >= 0)
            {
                if (GetCellState(tmpX, tmpY + 1, testedTileType, gridCells))
                {
                    matchedCount += 1;
                }
            }
            if (tmpX < mapW - 1)
            {
                if (GetCellState(tmpX + 1, tmpY + 1, testedTileType, gridCells))
                {
                    matchedCount += 1;
                }
            }
        }
        return matchedCount;
    }

    /// <summary>
    /// No bounds check: callers must keep x in 0..Width-1 and y in 0..Height-1, or the row-major
    /// index lands on another row or past the array.
    /// </summary>
    public bool GetCellState(int x, int y, TileType testedTileType, GridCell[] gridCells)
    {
        return gridCells[x + y * Width].TileType == testedTileType;
    }

    public bool SaveGridToFile(string path, string name = "Level1", FileMode fileMode = FileMode.OpenOrCreate)
    {
        // Any failure is printed and reported as false; the using declaration closes the stream
        // even if serialization throws.
        try
        {
            using Stream stream = File.Open(Path.Combine(path, name + ".lvl"), fileMode);
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(stream, Grid);
            stream.Close();
        }
        catch (Exception e)
        {
            print(e.Message);
            print(e.StackTrace);
            return false;
        }
        return true;
    }

    public bool LoadGridFromFile(string path, out GridCell[] gridCells, string name = "Level1")
    {
        gridCells = null;
        try
        {
            using Stream stream = File.Open(Path.Combine(path, name + ".lvl"), FileMode.Open);
            BinaryFormatter bf = new BinaryFormatter();
            // The binder lets only GridCell arrays, GridCell, TileType and Effect through; any
            // other type in the file throws, and the load returns false.
            bf.Binder = new GridCellBinder();
            GridCell[] cells = (GridCell[])bf.Deserialize(stream);
            stream.Close();
            // Indexing uses the current Width, so a level saved with another Width or Height is
            // refused.
            if (cells.Length != Width * Height || cells[cells.Length - 1].X != Width - 1 || cells[cells.Length - 1].Y != Height - 1)
            {
                throw new SerializationException("Level size does not match the grid: " + name);
            }
            // gridCells is set only after the checks pass, so callers see null whenever false is
            // returned.
            gridCells = cells;
        }
        catch (Exception e)
        {
            print(e.Message);
            print(e.StackTrace);
            return false;
        }
        return true;
    }

    private class GridCellBinder : SerializationBinder
    {
        private static readonly Type[] AllowedTypes = { typeof(GridCell[]), typeof(GridCell), typeof(TileType), typeof(Effect) };

        /// <summary>
        /// Only the type's full name is compared; assemblyName is ignored.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type allowed in AllowedTypes)
            {
                if (allowed.FullName == typeName)
                {
                    return allowed;
                }
            }
            throw new SerializationException("Type not allowed in level file: " + typeName);
        }
    }

    public GridCell GetGridCell(int x, int y)
    {
        // Row-major lookup: with Width 10, cell (3, 2) is at index 23. Out-of-range indexes throw
        // or wrap into another row.
        return Grid[x + y * Width];
    }
    public bool SetGridCell(GridCell gridCell)
    {
        try
        {
            // The cell is stored at its own coordinates; an index past the array throws, and the
            // call reports false.
            Grid[gridCell.X + gridCell.Y * Width] = gridCell;
        }
        catch
        {
            print(string.Format("SetGridCell: {0} was not set", gridCell));
            return false;
        }
        return true;
    }

    public Vector2 GetGridCellSize()
    {
        // With localScale.x 2 and Width 10, the plane is 20 units wide, so each cell is 2 units.
        return new Vector2((transform.localScale.x * 10) / Width, (transform.localScale.z * 10) / Height);//10 is the size of the plane in over scale of scale(1,1,1)
    }

    public Vector2 GetScale()
    {
        // Full plane size in world units along X and Z.
        return new Vector2((transform.localScale.x * 10), (transform.localScale.z * 10));
    }

    public bool GetCellIndexesFromWorldPos(Vector2 worldPosition, out int X, out int Y)
    {
        X = Y = 0;
        bool succeded = false;
        try
        {
            var gridCellSize = GetGridCellSize();
            var centerPos = new Vector2(transform.position.x, transform.position.z);
            var scale = GetScale() / 2;
            // Cells start at the plane's lower-left corner, which is its centre minus half its
            // size.
            var lowerLeftPos = centerPos - scale;
            for (int i = 0; i < Width; i++)
            {
                for (int j = 0; j < Height; j++)
                {
                    // Each cell covers [start, start + size) on both axes; with lower-left -10 and
                    // cell size 2, world x 3 falls in column 6.
                    if (worldPosition.x >= (lowerLeftPos.x + gridCellSize.x * i))
                    {
                        if (worldPosition.y >= (lowerLeftPos.y + gridCellSize.y * j))
                        {
                            if (worldPosition.x < (lowerLeftPos.x + gridCellSize.x * i + gridCellSize.x))
                            {
                                if (worldPosition.y < (lowerLeftPos.y + gridCellSize.y * j + gridCellSize.y))
                                {
                                    X = i;
                                    Y = j;
                                    succeded = true;
                                }
                            }
                        }
                    }
                    // The first matching cell ends both loops; a position off the plane leaves X
                    // and Y at 0 and returns false.
                    if (succeded)
                    {
                        break;
                    }
                }
                if (succeded)
                {
                    break;
                }
            }
        }
        catch (Exception e)
        {
            print(e.StackTrace);
            return false;
        }
        return succeded;
    }

    public bool GetWorldPosFromCellIndexes(int x, int y, out Vector2 worldPos)
    {
        worldPos = new Vector2();
        try
        {
            var gridCellSize = GetGridCellSize();
            var centerPos = new Vector2(transform.position.x, transform.position.z);
            var scale = GetScale() / 2;
            var lowerLeftPos = centerPos - scale;
            // Returns the cell centre: column 6 with lower-left -10 and cell size 2 gives -10 + 12
            // + 1 = 3. Indexes are not range-checked, so cells outside the grid extrapolate.
            float wPX = lowerLeftPos.x + gridCellSize.x * x + gridCellSize.x / 2;
            float wPY = lowerLeftPos.y + gridCellSize.y * y + gridCellSize.y / 2;
            worldPos = new Vector2(wPX, wPY);
        }
        catch (Exception e)
        {
            print(e.StackTrace);
            return false;
        }
        return true;
    }
}
