/// <summary>
/// Six tile kinds; Normal is zero, the default value.
/// </summary>
public enum TileType
{
    Normal,
    Gather,
    Combat,
    Special,
    Research,
    Manufacture
}
