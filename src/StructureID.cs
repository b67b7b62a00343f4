/// <summary>
/// Seven structure kinds, numbered from zero; the trailing size equals seven.
/// </summary>
public enum StructureID {
    idle,
    gather,
    combat,
    recruit,
    research,
    manufacture,
    special_action,

    size,
}
