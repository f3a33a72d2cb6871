/// <summary>
/// Tile kinds; Show and the tests map them, in this order, to '.=^#'.
/// </summary>
public enum TileType
{
    Grass,
    Road,
    Scenery,
    Building
}
