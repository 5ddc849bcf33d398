/// <summary>
/// Three-valued result, FASTER, SLOWER or TIED, with no further member.
/// </summary>
public enum TimeRecordStat
{
    FASTER,
    SLOWER,
    TIED
}
