/// <summary>
/// Enum with a single UNKNOWN member; no other value is declared.
/// </summary>
public enum Gender
{
    UNKNOWN
}
