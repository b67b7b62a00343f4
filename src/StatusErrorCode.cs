/// <summary>
/// Status codes for a failed check; NONE is zero, the default value.
/// </summary>
public enum StatusErrorCode {
    NONE,
    INSUFFICIENT_STATS,
    INSUFFICIENT_RESOURCES,
    INSUFFICIENT_FUEL,
}
