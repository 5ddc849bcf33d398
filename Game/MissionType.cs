/// <summary>
/// The value indexes Radar's colour slots and PrefabManager's icons, so the order matters.
/// </summary>
public enum MissionType
{
    CheckPoint,
    Ring,
    Deliver,
    Drop,
    TimeAttack,
    None
}
