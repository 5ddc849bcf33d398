/// <summary>
/// Lists the three kinds of place a checkpoint can be: aerial, grounded or floating.
/// </summary>
public enum CheckPointLocationType
{
    Aerial,
    Grounded,
    Float
}
