/// <summary>
/// 刀的状态; NOTUSE is first, so a new knife is unused until it sticks or fails.
/// </summary>
public enum KnifeState
{
    NOTUSE,
    SUCCESS,
    FAIL
}
