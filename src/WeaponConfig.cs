/// <summary>
/// One weapon: its menu type, prefab under Knife/prefab, hit sound and the stage that unlocks it (0: none).
/// </summary>
[System.Serializable]
public class WeaponConfig
{
    public int id;
    public int type;
    public string prefab;
    public string audio;
    public int levelunlock;
}
