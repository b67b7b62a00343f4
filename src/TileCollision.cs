/// <summary>
/// Two collision states; NoCollision is zero, the default value.
/// </summary>
public enum TileCollision
{
    NoCollision,
    WithCollision
}
