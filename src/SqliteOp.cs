/// <summary>
/// Lists six SQL comparison operators; Equal is zero, the enum's default value.
/// </summary>
public enum SqliteOp
{
    Equal,
    Not_Equal,
    Less_Than,
    Great_than,
    Less_Equal,
    Great_Equal
}
