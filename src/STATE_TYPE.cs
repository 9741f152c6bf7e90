/// <summary>
/// Saved state of a skill or weapon: not owned, newly got, owned, equipped in slot 1 or slot 2.
/// </summary>
public enum STATE_TYPE
{
    notown = 0,
    newget = 1,
    own = 2,
    inuse1 = 3,
    inuse2 = 4
}
