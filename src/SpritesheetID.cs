/// <summary>
/// Size is the only member, so its value is zero.
/// </summary>
public enum SpritesheetID {
    Size,
}
