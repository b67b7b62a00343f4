/// <summary>
/// Lists SQL keywords, from Select through As, as enum values numbered from zero.
/// </summary>
public enum SqliteCmd
{
    Select,
    InsertInto,
    Update,
    Delete,
    Where,
    From,
    OrderBy,
    Asc,
    Desc,

    Attach,
    Database,
    As,
}
