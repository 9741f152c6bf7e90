/// <summary>
/// 对象池的预制体类型; EFFECT prefabs load from Resources/Pool/Effect.
/// </summary>
public enum PREFAB_TYPE
{
    EFFECT
}
