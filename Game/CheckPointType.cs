/// <summary>
/// Separates drop zones from ordinary checkpoints, each declared as a value of its own.
/// </summary>
public enum CheckPointType
{
    DropZone,
    CheckPoint
}
