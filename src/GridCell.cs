/*
 * Describes one map cell: its tile type, effect and grid coordinates, serialized by hand through
 * ISerializable so that only these four values are stored.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class GridCell : ISerializable
{
    public TileType TileType { get; set; }
    public Effect Effect { get; set; }
    /// <summary>
    /// Derived from TileType rather than stored, so only Building cells block.
    /// </summary>
    public bool Collidable
    {
        get
        {
            if(TileType == TileType.Building)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public int X { get; protected set; }
    public int Y { get; protected set; }


    public GridCell(int x, int y, TileType tileType = TileType.Grass, Effect effect = Effect.None)
    {
        this.TileType = tileType;
        // The roll can replace the given type: 0.8 gives Scenery, 0.97 gives Building, and 0.5
        // keeps it.
        float sm = UnityEngine.Random.Range(0f, 1f);
        if (sm > 0.75)
        {
            this.TileType = TileType.Scenery;
        }
        if (sm > 0.94)
        {
            this.TileType = TileType.Building;
        }
        this.Effect = effect;
        X = x;
        Y = y;
    }

    public override string ToString()
    {
        return $"Grid Cell X: {X} Y: {Y}, Collidable: {Collidable}, TileType: {TileType}, Effect: {Effect}";
    }

    #region Serialization

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("TileType", this.TileType);
        info.AddValue("Effect", this.Effect);
        info.AddValue("X", this.X);
        info.AddValue("Y", this.Y);
    }

    /// <summary>
    /// Used on load; it sets the fields directly and skips the random roll, so loaded levels keep
    /// their saved tiles.
    /// </summary>
    public GridCell(SerializationInfo info, StreamingContext context)
    {
        this.TileType = (TileType)info.GetValue("TileType", typeof(TileType));
        this.Effect = (Effect)info.GetValue("Effect", typeof(Effect));
        this.X = (int)info.GetValue("X", typeof(int));
        this.Y = (int)info.GetValue("Y", typeof(int));
    }

    #endregion
}
