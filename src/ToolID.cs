/// <summary>
/// Thirteen tool kinds numbered from zero, so the trailing Size equals thirteen.
/// </summary>
public enum ToolID{
    Torch,
    Stardust__Bomb,
    Rope,
    Bubble_Glass,
    Beam_Lantern,
    Lockpick,
    Balloon,
    Fishing_Pole,
    Portable_Drill,
    Coolant,
    Mist_Breather,
    Compass,
    Explosive__Cask,

    Size
}
