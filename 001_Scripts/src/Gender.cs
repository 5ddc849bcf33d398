public enum Gender
{
    UNKNOWN
}
