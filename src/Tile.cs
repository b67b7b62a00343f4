/*
 * A serializable record for one tile. The constructor stores the integer x and y as its position,
 * and both ids start at -1.
 */
using System;
using UnityEngine;

[Serializable]
public class Tile 
{

    public Vector2 position;
    public int tileHeight;
    public TileType tileType;
    public TileCollision tileColType;
    public int tileId = -1;
    public int tileMatId = -1;

    public Tile(int x, int y)
    {
        position.x = x;
        position.y = y;
    }
}
